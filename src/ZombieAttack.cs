/*
 * Deals timed damage to whatever Player or EntryWall the zombie's attack trigger touches, and
 * hands a broken wall over to its WallCode. It sits on a child of the zombie, so the zombie itself
 * is reached through the parent transform. Damage repeats every attackTimer through GunTimer, with
 * Reiniciar called after each hit and whenever nothing is being touched.
 */
using UnityEngine;

public class ZombieAttack : MonoBehaviour
{
    public float attackDamage;
    public float attackTimer;

    private bool _touchingTarget;
    private GameObject _targetBeingAttacked;
    private GameObject _brokenWall;
    private GunTimer _gunTimer;

    public bool interactingWithWall;

    // Start is called before the first frame update
    void Start()
    {
        _gunTimer = gameObject.GetComponent<GunTimer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_touchingTarget)
        {
            _gunTimer.Iniciar(attackTimer);

            if (_gunTimer.Sinalizar())
            {
                if (_targetBeingAttacked.gameObject.CompareTag("Player"))
                {
                    _targetBeingAttacked.GetComponent<PlayerController>().MinusHP(attackDamage);
                    _gunTimer.Reiniciar();
                }
                else if (_targetBeingAttacked.gameObject.CompareTag("EntryWall"))
                {
                    if (_targetBeingAttacked.GetComponent<WallCode>().Health > 0)
                    {
                        _targetBeingAttacked.GetComponent<WallCode>().TakeDamage(attackDamage);
                        _gunTimer.Reiniciar();
                    }
                    else
                    {
                        // A wall already at zero is no longer hit; instead the zombie is marked to
                        // pass through it, and the flag stays set until WallCode.EnterZone clears
                        // it on arrival.
                        interactingWithWall = true;
                        _brokenWall = _targetBeingAttacked;
                    }
                }
            }
        }
        else _gunTimer.Reiniciar();

        if (interactingWithWall)
            _brokenWall.GetComponent<WallCode>().EnterZone(gameObject.transform.parent.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("EntryWall"))
        {
            _touchingTarget = true;
            _targetBeingAttacked = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        _touchingTarget = false;
    }
}
