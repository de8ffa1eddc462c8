/*
 * Mirrors the player's equipped gun onto four UI Text objects each frame, reading a float array
 * from its GunController. The gun reference is cached, and it is fetched again only while it is
 * null or when ReSelectGun is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsHud : MonoBehaviour
{
    public GameObject[] textGameObjects;
    private GameObject _playerGo;
    private GameObject _playerGun;
    private float[] _gunInformation;

    // Start is called before the first frame update
    void Start()
    {
        _playerGo = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if(_playerGun != null)
        {
            _gunInformation = _playerGun.GetComponent<GunController>().ReturnWeaponsHudVars();

            textGameObjects[0].GetComponent<Text>().text = "/ " + _gunInformation[0].ToString();
            textGameObjects[1].GetComponent<Text>().text = _gunInformation[1].ToString();
            textGameObjects[2].GetComponent<Text>().text = _gunInformation[2].ToString();

            // Index 3 is a state code: 0 ready, 1 reloading, 2 equipping; any other value leaves
            // the last text in place.
            if (_gunInformation[3] == 0)
                textGameObjects[3].GetComponent<Text>().text = "READY";
            else if (_gunInformation[3] == 1)
                textGameObjects[3].GetComponent<Text>().text = "RELOADING...";
            else if (_gunInformation[3] == 2)
                textGameObjects[3].GetComponent<Text>().text = "EQUIPPING...";
        }
        else
            ReSelectGun();
    }

    public void ReSelectGun()
    {
        _playerGun = _playerGo.GetComponent<PlayerController>().ReturnEquipedGun();
    }
}
