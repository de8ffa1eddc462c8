// The engine's part that a Unity scene file would hold: the objects the scripts read, created in code.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds a scene's objects in code and plays it frame by frame; the instance holds the references
/// callers read, while the world, time and AfterFrame are static and shared.
/// </summary>
public class Scene
{
    public const float FrameTime = 0.05f;
    /// <summary>
    /// Both walls are put on this layer; the zombie's mask 1 &lt;&lt; 8 = 256 has only this layer's
    /// bit set.
    /// </summary>
    public const int EntryWallLayer = 8;
    public static System.Action AfterFrame;

    public PlayerController Player;
    public WallCode NearWall;
    public WallCode FarWall;
    public ZombieController Zombie;
    public WeaponCrate Crate;
    public Text[] Hud = new Text[4];

    public static Scene Load()
    {
        // The world and time are static, so without this each load would add to the objects of the
        // last one.
        World.Clear();
        AfterFrame = null;
        var scene = new Scene();

        WeaponsHud weaponsHud = new GameObject("WeaponsHud").AddComponent<WeaponsHud>();
        weaponsHud.textGameObjects = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            weaponsHud.textGameObjects[i] = Place("Text" + i, weaponsHud.transform);
            scene.Hud[i] = weaponsHud.textGameObjects[i].AddComponent<Text>();
        }

        GameObject player = Place("Player", null, new Vector3(), 0.5f);
        player.tag = "Player";
        scene.Player = player.AddComponent<PlayerController>();
        scene.Player.HP = 100;
        scene.Player.warningText = new GameObject("WarningText").AddComponent<Text>();
        scene.Player.weaponsHud = weaponsHud;
        // The pistol sits at the player's own position; the null second slot is left free for a
        // bought gun.
        scene.Player.gunSlots = new GameObject[] { MakeGun("Pistol", player.transform, 50), null };

        scene.NearWall = MakeWall("Wall A", new Vector3(0, 0, 10));
        scene.FarWall = MakeWall("Wall B", new Vector3(-15, 0, 10));

        GameObject zombie = Place("Zombie", null, new Vector3(0, 0, 20), 0.5f);
        zombie.tag = "Enemy";
        zombie.AddComponent<NavMeshAgent>();
        scene.Zombie = zombie.AddComponent<ZombieController>();
        scene.Zombie.health = 100;
        scene.Zombie.layerMaskToEntryWall = 1 << EntryWallLayer;
        // Reaches the player from where the zombie stops, 1.5 off on x and on z.
        GameObject attack = Place("Attack", zombie.transform, new Vector3(), 2, true);
        ZombieAttack zombieAttack = attack.AddComponent<ZombieAttack>();
        zombieAttack.attackDamage = 1;
        zombieAttack.attackTimer = 1;
        attack.AddComponent<GunTimer>();

        scene.Crate = Place("WeaponCrate", null, new Vector3(10, 0, 0), 1.5f, true).AddComponent<WeaponCrate>();
        scene.Crate.moneyCost = 50;
        scene.Crate.Gun = MakeGun("Rifle", null, 100);
        // The rifle is only a template: while inactive it gets no Start or Update, so a copy made
        // from it by Instantiate starts from these unchanged fields.
        scene.Crate.Gun.SetActive(false);
        return scene;
    }

    public static void Run(float seconds)
    {
        // Plays round(seconds / 0.05) frames: 0.5 gives 10 and 0.1 gives 2; rounding keeps float
        // error in the quotient from losing a frame.
        for (int frame = 0; frame < System.Math.Round(seconds / FrameTime); frame++)
        {
            World.Step(FrameTime);
            AfterFrame?.Invoke();
        }
    }

    // A key held down for one frame.
    public static void Press(KeyCode key)
    {
        // The key is down for the one frame Run plays next and cleared at that frame's end.
        Input.Press(key);
        Run(FrameTime);
    }

    public void WalkTo(Vector3 position)
    {
        Player.transform.position = position;
        // Two frames: trigger messages go out after a frame's Updates, so an Update sees the new
        // contact only in the second frame.
        Run(0.1f);
    }

    public void ShootAt(Vector3 target)
    {
        // The equipped gun sits at the player's position, so its ray starts there and points at
        // target.
        Player.ReturnEquipedGun().transform.LookAt(target);
        Press(KeyCode.Mouse0);
    }

    public static int PlanksShown(WallCode wall)
    {
        Transform planks = wall.transform.Find("Planks");
        return Enumerable.Range(0, planks.childCount).Count(i => planks.GetChild(i).gameObject.activeSelf);
    }

    private static GameObject Place(string name, Transform parent, Vector3 localPosition = default, float radius = 0, bool isTrigger = false)
    {
        GameObject go = new GameObject(name);
        // Parent first: its setter keeps the world position, and the local position set after it
        // is then taken relative to the new parent.
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        if (radius > 0)
        {
            Collider collider = go.AddComponent<Collider>();
            collider.radius = radius;
            collider.isTrigger = isTrigger;
        }
        return go;
    }

    private static GameObject MakeGun(string name, Transform parent, float damage)
    {
        GameObject gun = Place(name, parent);
        GunController gunController = gun.AddComponent<GunController>();
        gunController.damage = damage;
        gunController.range = 50;
        gunController.magazineCapacity = 6;
        gunController.reserveAmmo = 12;
        gunController.reloadTime = 1.5f;
        gunController.equipTime = 0.5f;
        gun.AddComponent<GunTimer>();
        return gun;
    }

    // Children as the scripts read them: 0 the point outside, 1 the planks, 5 with the point inside as
    // its second child, out of the wall's trigger and of the zombie's reach.
    private static WallCode MakeWall(string name, Vector3 position)
    {
        GameObject wall = Place(name, null, position, 2, true);
        wall.tag = "EntryWall";
        wall.layer = EntryWallLayer;
        // This point faces the zombie's side: a zombie stopped here, 1.5 from the wall, is inside
        // the trigger, since 1.5 < 2 + 0.5.
        Place("Outside", wall.transform, new Vector3(0, 0, 1.5f));
        GameObject planks = Place("Planks", wall.transform);
        for (int i = 0; i < 3; i++)
            Place("Plank" + i, planks.transform);
        // Frame2 to Frame4 fill child indices 2 to 4, so Crossing is child 5.
        for (int i = 2; i <= 4; i++)
            Place("Frame" + i, wall.transform);
        GameObject crossing = Place("Crossing", wall.transform);
        Place("Threshold", crossing.transform);
        Place("Inside", crossing.transform, new Vector3(0, 0, -5));

        WallCode wallCode = wall.AddComponent<WallCode>();
        // Three points of health for the three planks; the tests expect one plank shown per point.
        wallCode.Health = 3;
        wallCode.GainPerPlankFixed = 10;
        return wallCode;
    }
}
