/*
 * Drives a zombie with a NavMeshAgent: it first heads for the nearest reachable entry wall, then,
 * after passing through a broken wall, chases the player. Damage arrives through DecreaseHealth.
 * At zero health, Update pays the player, releases the wall's attacker count if the zombie is
 * still inside its trigger, and destroys the zombie. While stopMovement is set by
 * TransitionToNewPos, Update stops steering so WallCode can guide the zombie; ReturnMovement
 * clears it and retargets the player.
 */
using UnityEngine;
using UnityEngine.AI;

public class ZombieController : MonoBehaviour
{
    public float health;
    public LayerMask layerMaskToEntryWall;
    public GameObject following;

    private float _health;
    private GameObject _target;
    private NavMeshAgent _agent;

    private GameObject[] allEntryWalls;
    private float[] _distanceToEntryWalls;

    public int moneyGivenOnDeath = 25;

    private bool stopMovement;
    private GameObject selectedWall;

    private bool enteredWallTrigger;

    // Start is called before the first frame update
    void Start()
    {
        _health = health;
        _agent = gameObject.GetComponent<NavMeshAgent>();

        LocateTarget(true);
    }

    // Update is called once per frame
    void Update()
    {
        // health is overwritten from _health each frame, so writes to it from outside have no
        // lasting effect; DecreaseHealth is the way to damage the zombie.
        health = _health;

        if(_health <= 0)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // Both branches credit the Player-tagged object's PlayerController with
            // moneyGivenOnDeath.
            if (_target != player)
                player.GetComponent<PlayerController>().Money = player.GetComponent<PlayerController>().Money + moneyGivenOnDeath;
            else
                _target.GetComponent<PlayerController>().Money = _target.GetComponent<PlayerController>().Money + moneyGivenOnDeath;

            // Decrementing here keeps the wall's zombiesAttacking from counting a zombie that no
            // longer exists, which would keep repair blocked.
            if (enteredWallTrigger) selectedWall.GetComponent<WallCode>().zombiesAttacking = selectedWall.GetComponent<WallCode>().zombiesAttacking - 1;

            Destroy(gameObject);
        }
        else
        {
            if (_target != null && !stopMovement)
            {
                following = _target;

                transform.LookAt(new Vector3(_target.transform.position.x, transform.position.y, _target.transform.position.z));
                // A player target is approached at an offset of -1.5 on x and z, so a player at
                // (10, 0, 4) gives a destination of (8.5, y, 2.5).
                if (!_target.gameObject.CompareTag("Player"))
                    _agent.SetDestination(new Vector3(_target.transform.position.x, gameObject.transform.position.y, _target.transform.position.z));
                else
                    _agent.SetDestination(new Vector3(_target.transform.position.x - 1.5f, transform.position.y, _target.transform.position.z - 1.5f));
            }
        }
    }

    public void LocateTarget(bool outside) {

        if (outside)
        {
            #region Detecting the closest entry wall
            allEntryWalls = GameObject.FindGameObjectsWithTag("EntryWall");
            for (int i = 0; i < allEntryWalls.Length; i++)
                allEntryWalls[i] = allEntryWalls[i].transform.GetChild(0).gameObject;
            _distanceToEntryWalls = new float[allEntryWalls.Length];

            // averigua a primeira distancia
            float capturandoPrimeiraDistancia = _distanceToEntryWalls[0];

            for (int i = 0; i < allEntryWalls.Length; i++)
            {
                Vector3 direction = allEntryWalls[i].transform.position - gameObject.transform.position; //Faz o raio apontar para o desejado

                // Walls whose ray misses keep a distance of 0, which the comparison below skips.
                if (Physics.Raycast(gameObject.transform.position, direction, out RaycastHit hit, Mathf.Infinity, layerMaskToEntryWall, QueryTriggerInteraction.Collide))
                {
                    //DEBUG FOR THE HIT RAYCAST!!!!
                    Debug.DrawRay(gameObject.transform.position, direction, Color.cyan, 1000);

                    //PEGA A DISTANCIA DO ALVO
                    _distanceToEntryWalls[i] = hit.distance;

                    // coloca o alvo como ele
                    _target = allEntryWalls[i];

                    // para depois da comparação dos alvos
                    capturandoPrimeiraDistancia = _distanceToEntryWalls[i];

                    Debug.DrawRay(hit.point, Vector3.up, Color.red, 1000);
                }
            }

            // COMPARAÇÃO ENTRE OS ALVOS PROXIMOS
            for (int i = 0; i < 4; i++)
            {
                // Starting from the last wall hit, each of four passes switches to the first
                // distance shorter than the current best; with distances [3, 0, 5] the start is
                // wall 2 at 5, and the first pass moves to wall 0 at 3.
                for (int j = 0; j < _distanceToEntryWalls.Length; j++)
                { // if comparação de melhor distância
                    if (_distanceToEntryWalls[j] < capturandoPrimeiraDistancia && _distanceToEntryWalls[j] != 0)
                    {
                        capturandoPrimeiraDistancia = _distanceToEntryWalls[j]; //  primeira distancia recebe outra
                        _target = allEntryWalls[j];
                        break;
                    }
                }
            }
            #endregion

            // If the chosen object is named EntryWall, one more child level is taken; selectedWall
            // is the parent of the final target, the object whose WallCode is decremented on
            // death.
            if (_target.gameObject.name == "EntryWall")
                _target = _target.transform.GetChild(0).gameObject;

            selectedWall = _target.transform.parent.gameObject;
        }
        else
            _target = GameObject.FindGameObjectWithTag("Player");
    }

    public void DecreaseHealth(float valueToDecrease)
    {
        _health = _health - valueToDecrease;
    }

    public void TransitionToNewPos(Vector3 desiredPosition)
    {
        _agent.SetDestination(desiredPosition);
        stopMovement = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("EntryWall")) 
        { 
            enteredWallTrigger = true;
            Debug.Log("ENTERED: " + enteredWallTrigger);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("EntryWall")) 
        { 
            enteredWallTrigger = false;
            Debug.Log("EXITED: " + enteredWallTrigger);
        }
    }

    public void ReturnMovement()
    {
        // The stopMovement check means only the first call after TransitionToNewPos retargets the
        // zombie to the player.
        if(stopMovement)
        {
            stopMovement = false;
            LocateTarget(false);
        }
    }
}
