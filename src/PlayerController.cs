using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public int Money;
    public float HP;
    // The first slot holds the starting gun; an empty slot is null.
    public GameObject[] gunSlots;
    public Text warningText;
    public WeaponsHud weaponsHud;

    private int _equipedSlot;

    public void SetNewWarningText(bool show, string text)
    {
        warningText.text = show ? text : "";
    }

    public GameObject ReturnEquipedGun()
    {
        return gunSlots[_equipedSlot];
    }

    public bool returnAllGunSlotsOccupation()
    {
        return System.Array.IndexOf(gunSlots, null) < 0;
    }

    // The bought gun goes into a free slot, the gun held until then put away; with no free slot it
    // replaces the equipped gun.
    public void AddNewGun(GameObject gun)
    {
        GameObject newGun = Instantiate(gun, transform);
        int slot = System.Array.IndexOf(gunSlots, null);

        if (slot < 0)
        {
            Destroy(gunSlots[_equipedSlot]);
            slot = _equipedSlot;
        }
        else
            gunSlots[_equipedSlot].SetActive(false);

        gunSlots[slot] = newGun;
        _equipedSlot = slot;
        newGun.SetActive(true);
        weaponsHud.ReSelectGun();
    }

    public void MinusHP(float damage)
    {
        HP = HP - damage;
    }
}
