/*
 * Sells a weapon to the player when they stand in the crate's trigger and press E. Entering the
 * trigger picks one of two prompts depending on whether all the player's gun slots are taken.
 * Update charges moneyCost and passes Gun to AddNewGun only if the equipped gun allows
 * substitution and the player has enough money.
 */
using UnityEngine;

public class WeaponCrate : MonoBehaviour
{
    public int moneyCost;
    private string weaponText;
    private string weaponText2;
    public GameObject Gun;

    private PlayerController _playerController;
    private bool _canInteract;

    // Start is called before the first frame update
    void Start()
    {
        _playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        weaponText = "PRESS ``E`` TO BUY " + Gun.gameObject.name + " FOR " + moneyCost + " POINTS!";
        weaponText2 = "PRESS ``E`` TO BUY AND TRADE YOUR EQUIPPED GUN TO GET A " + Gun.gameObject.name + " FOR " + moneyCost + " POINTS";

    }

    // Update is called once per frame
    void Update()
    {
        if (_canInteract) {
            if (Input.GetKeyDown(KeyCode.E)) {
                // With money 100 and cost 100 the purchase goes through; with 99 nothing happens
                // and no message is shown.
                if(_playerController.ReturnEquipedGun().GetComponent<GunController>().CanSubstituteIt() && moneyCost <= _playerController.Money)
                {
                    _playerController.Money = _playerController.Money - moneyCost;
                    _playerController.AddNewGun(Gun);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            
            string newSetWarningText = " ";
            _canInteract = true;
            // A full set of slots selects the trade wording; otherwise the plain purchase wording
            // is used.
            if (_playerController.returnAllGunSlotsOccupation())
                newSetWarningText = weaponText2;
            else
                newSetWarningText = weaponText;


            _playerController.SetNewWarningText(true, newSetWarningText);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player")) { 
            _canInteract = false;
            _playerController.returnAllGunSlotsOccupation();

            _playerController.SetNewWarningText(false, weaponText);
        }
    }
}
