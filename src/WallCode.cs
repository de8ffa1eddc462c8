/*
 * Tracks a barricade's health as a row of plank objects, counts enemies inside its trigger, and
 * lets the player buy health back one plank at a time. Zombies lower Health through TakeDamage.
 * Update then shows one plank per remaining health point, and it blocks repair while
 * zombiesAttacking is above zero. Once the wall is at zero, ZombieAttack calls EnterZone every
 * frame to walk its zombie through the gap and, on arrival, hand it back to ZombieController to
 * chase the player.
 */
using UnityEngine;

public class WallCode : MonoBehaviour
{
    public float Health;
    private float _maxHelth;
    public bool UnderAttack;
    public int GainPerPlankFixed;

    private GameObject[] planks;
    public Vector3 newPos;

    public int zombiesAttacking;

    private bool playerInteracting;
    private PlayerController _playerController;
    private string wallFix;

    // Start is called before the first frame update
    void Start()
    {
        // The Health set in the Inspector becomes the ceiling that repair can climb back to.
        _maxHelth = Health;

        Transform t = gameObject.transform.Find("Planks");
        planks = new GameObject[t.childCount];

        for(int i = 0; i < t.childCount; i++) 
            planks[i] = t.transform.GetChild(i).gameObject;

        _playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        wallFix = "MASH ``E`` TO FIX THE WALL PLANKS TO GAIN " +
            GainPerPlankFixed + " POINTS! (ZOMBIES MUST NOT BE ATTACKING THE WALL FOR IT TO WORK)";
    }

    // Update is called once per frame
    void Update()
    {
        // Plank i is shown while i < Health, so with a maximum of 5 and Health 2.5, planks 0, 1
        // and 2 stay visible; the Planks child needs at least as many children as that maximum.
        for (int i = 0; i < _maxHelth; i++) {
            if (i >= Health)
                planks[i].SetActive(false);
            else
                planks[i].SetActive(true);
        }

        if (Health <= 0)
            planks[0].SetActive(false);
        else
            planks[0].SetActive(true);

        if (zombiesAttacking > 0) UnderAttack = true;
        else if (zombiesAttacking == 0) UnderAttack = false;

        // Each E press while the player is in the trigger adds one health and pays
        // GainPerPlankFixed money.
        if (playerInteracting && !UnderAttack && zombiesAttacking <= 0 && Input.GetKeyDown(KeyCode.E) && Health < _maxHelth)
            Repair();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy")) zombiesAttacking = zombiesAttacking + 1;
        if (other.gameObject.CompareTag("Player")) 
        { 
            playerInteracting = true;
            _playerController.SetNewWarningText(true, wallFix);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy")) zombiesAttacking = zombiesAttacking - 1;
        if (other.gameObject.CompareTag("Player")) 
        {
            playerInteracting = false;
            _playerController.SetNewWarningText(false, wallFix);
        }
    }

    public void TakeDamage(float damageToBeTaken)
    {
        Health -= damageToBeTaken;
        // Clamped so the plank display and repair work up from zero.
        if (Health < 0) Health = 0;
    }

    public void EnterZone(GameObject zombie)
    {
        Vector3 originalPos = gameObject.transform.GetChild(5).gameObject.transform.GetChild(1).gameObject.transform.position;

        newPos = new Vector3(originalPos.x, zombie.transform.position.y, originalPos.z);
        zombie.GetComponent<ZombieController>().TransitionToNewPos(newPos);

        // Within 1 unit, as the agent may stop short of the point or not reach it exactly.
        if((zombie.transform.position - newPos).magnitude < 1f)
        {
            zombie.transform.GetChild(0).gameObject.GetComponent<ZombieAttack>().interactingWithWall = false;
            zombie.GetComponent<ZombieController>().ReturnMovement();
        }
    }

    public void Repair()
    {
        _playerController.Money = _playerController.Money + GainPerPlankFixed;
        Health = Health + 1;
    }
}
