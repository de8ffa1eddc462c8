/*
 * Runs one gun as a state machine over a GunTimer: Start begins equipping and R begins reloading.
 * While either runs, Update only waits for the timer, then tops the magazine up from the reserve
 * if it was reloading and returns to ready. Only a ready gun fires on Mouse0, spending a round and
 * casting a ray along its forward for an Enemy.
 */
using UnityEngine;

public class GunController : MonoBehaviour
{
    public float damage;
    public float range;
    public int magazineCapacity;
    public int reserveAmmo;
    public float reloadTime;
    public float equipTime;

    private int _ammoInMagazine;
    // 0 ready, 1 reloading, 2 equipping, as WeaponsHud reads it.
    private int _status;
    private GunTimer _gunTimer;

    // Start is called before the first frame update
    void Start()
    {
        _gunTimer = gameObject.GetComponent<GunTimer>();
        _ammoInMagazine = magazineCapacity;
        _status = 2;
        _gunTimer.Iniciar(equipTime);
    }

    // Update is called once per frame
    void Update()
    {
        if (_status != 0)
        {
            if (_gunTimer.Sinalizar())
            {
                if (_status == 1)
                {
                    // Fills the free room as far as the reserve allows: 5 loaded and 12 in reserve
                    // gives 1, leaving 6 and 11.
                    int loaded = Mathf.Min(magazineCapacity - _ammoInMagazine, reserveAmmo);
                    _ammoInMagazine = _ammoInMagazine + loaded;
                    reserveAmmo = reserveAmmo - loaded;
                }
                _status = 0;
                _gunTimer.Reiniciar();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Mouse0) && _ammoInMagazine > 0)
            Shoot();
        else if (Input.GetKeyDown(KeyCode.R) && _ammoInMagazine < magazineCapacity && reserveAmmo > 0)
        {
            _status = 1;
            _gunTimer.Iniciar(reloadTime);
        }
    }

    private void Shoot()
    {
        _ammoInMagazine = _ammoInMagazine - 1;

        // Trigger colliders such as the walls and the zombie's attack zone don't stop the shot,
        // and the shooter's own collider holds the origin and is not hit.
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, range, ~0, QueryTriggerInteraction.Ignore)
            && hit.collider.gameObject.CompareTag("Enemy"))
            hit.collider.gameObject.GetComponent<ZombieController>().DecreaseHealth(damage);
    }

    public bool CanSubstituteIt()
    {
        return _status == 0;
    }

    public float[] ReturnWeaponsHudVars()
    {
        return new float[] { reserveAmmo, _ammoInMagazine, magazineCapacity, _status };
    }
}
