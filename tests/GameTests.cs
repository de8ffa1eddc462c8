/*
 * Checks the game end to end: each test plays a fresh scene with Scene.Run, Press, WalkTo and
 * ShootAt, then asserts on the zombie, walls, player, gun and HUD. xUnit makes a new GameTests for
 * each test, so each one starts from its own Scene.Load, which clears the static world and time.
 * Durations count 0.05 s frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    private readonly Scene _scene = Scene.Load();

    private string[] Hud() => _scene.Hud.Select(t => t.text).ToArray();

    private float[] Gun() => _scene.Player.ReturnEquipedGun().GetComponent<GunController>().ReturnWeaponsHudVars();

    [Fact]
    public void ZombieHeadsForTheNearestEntryWall()
    {
        // 2.5 s is 50 frames of 0.175 (speed 3.5 × 0.05), enough for the 8.5 from (0,0,20) to Wall
        // A's outside point at (0,0,11.5).
        Scene.Run(2.5f);
        Transform outside = _scene.NearWall.transform.GetChild(0);
        Assert.Same(outside.gameObject, _scene.Zombie.following);
        Assert.True(_scene.Zombie.transform.position == outside.position);
    }

    [Fact]
    public void ZombieBreaksTheWallOnePlankPerPointOfHealth()
    {
        _scene.Zombie.transform.GetChild(0).GetComponent<ZombieAttack>().attackDamage = 2;
        Scene.Run(3);
        Assert.Equal(1, _scene.NearWall.Health);
        Assert.Equal(1, Scene.PlanksShown(_scene.NearWall));
        Scene.Run(1.5f);
        Assert.Equal(0, _scene.NearWall.Health);
        Assert.Equal(0, Scene.PlanksShown(_scene.NearWall));
    }

    [Fact]
    public void ZombieCrossesTheBrokenWallThenChasesThePlayer()
    {
        _scene.Zombie.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 0.5f;
        Vector3? chaseBeganAt = null;
        // Keeps the zombie's position from the first frame in which it follows the player.
        Scene.AfterFrame = () => chaseBeganAt ??= _scene.Zombie.following == _scene.Player.gameObject ? _scene.Zombie.transform.position : null;
        Scene.Run(6.5f);
        _scene.Player.transform.position = new Vector3(0, 0, 7);
        Scene.Run(4);
        // Child 5's second child is Wall A's inside point, at (0,0,5).
        Assert.True((chaseBeganAt.Value - _scene.NearWall.transform.GetChild(5).GetChild(1).position).magnitude < 1);
        // (-1.5,0,5.5) is the player's (0,0,7) less 1.5 on x and on z; the 0.5 is the agent's
        // stopping distance.
        Assert.True((_scene.Zombie.transform.position - new Vector3(-1.5f, 0, 5.5f)).magnitude <= 0.5f);
        Assert.Equal(0, _scene.NearWall.zombiesAttacking);
    }

    [Fact]
    public void ZombieHurtsThePlayer()
    {
        Scene.Run(10.5f);
        Assert.Equal(99, _scene.Player.HP);
    }

    [Fact]
    public void PlayerRepairsTheWallForPoints()
    {
        WallCode wall = _scene.FarWall;
        // Health is set only after these first frames, in which each script's Start runs.
        Scene.Run(0.1f);
        wall.Health = 1;
        // Two short of the wall on z, inside its trigger: 2 < 2 + 0.5.
        _scene.WalkTo(wall.transform.position + new Vector3(0, 0, -2));
        Assert.StartsWith("MASH ``E`` TO FIX", _scene.Player.warningText.text);
        for (int i = 0; i < 3; i++)
            Scene.Press(KeyCode.E);
        Assert.Equal(3, wall.Health);
        Assert.Equal(3, Scene.PlanksShown(wall));
        // Health rose by two, from 1 to 3, at GainPerPlankFixed 10 each.
        Assert.Equal(20, _scene.Player.Money);
        _scene.WalkTo(new Vector3());
        Assert.Equal("", _scene.Player.warningText.text);
    }

    [Fact]
    public void PlayerShootsAZombieDead()
    {
        Scene.Run(1);
        _scene.ShootAt(_scene.Zombie.transform.position);
        Assert.Equal(50, _scene.Zombie.health);
        _scene.ShootAt(_scene.Zombie.transform.position);
        Scene.Run(0.1f);
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));
        // The player starts with 0 money, so the kill paid 25.
        Assert.Equal(25, _scene.Player.Money);
    }

    [Fact]
    public void GunSpendsRoundsAndReloadsFromTheReserve()
    {
        // Two frames in, the pistol is still equipping: status 2 for its 0.5 s.
        Scene.Run(0.1f);
        Assert.Equal(2, Gun()[3]);
        Scene.Run(0.5f);
        for (int i = 0; i < 6; i++)
            _scene.ShootAt(new Vector3(0, 0, -10));
        Assert.Equal(new float[] { 12, 0, 6, 0 }, Gun());
        // The magazine is empty, so no round is spent and no ray is cast, and the zombie keeps
        // 100.
        _scene.ShootAt(_scene.Zombie.transform.position);
        Scene.Run(0.1f);
        Assert.Equal(100, _scene.Zombie.health);
        Assert.Equal(0, Gun()[1]);
        Scene.Press(KeyCode.R);
        Assert.Equal(1, Gun()[3]);
        // 32 frames outlast the 1.5 s reload; min(6, 12) = 6 rounds move, leaving 6 in reserve.
        Scene.Run(1.6f);
        Assert.Equal(new float[] { 6, 6, 6, 0 }, Gun());
    }

    [Fact]
    public void WeaponCrateSellsAGunIntoAFreeSlotThenTradesTheEquippedOne()
    {
        GameObject pistol = _scene.Player.ReturnEquipedGun();
        _scene.Player.Money = 110;
        _scene.WalkTo(_scene.Crate.transform.position);
        Assert.Equal("PRESS ``E`` TO BUY Rifle FOR 50 POINTS!", _scene.Player.warningText.text);
        // 0.6 s in total by now, past the pistol's 0.5 s equip time.
        Scene.Run(0.5f);
        Scene.Press(KeyCode.E);
        GameObject rifle = _scene.Player.ReturnEquipedGun();
        Assert.Equal(60, _scene.Player.Money);
        Assert.Equal("Rifle", rifle.name);
        Assert.False(pistol.activeSelf);
        _scene.WalkTo(new Vector3());
        Assert.Equal("", _scene.Player.warningText.text);

        Scene.Run(0.5f);
        _scene.WalkTo(_scene.Crate.transform.position);
        Assert.StartsWith("PRESS ``E`` TO BUY AND TRADE", _scene.Player.warningText.text);
        Scene.Press(KeyCode.E);
        Assert.Equal(10, _scene.Player.Money);
        Assert.NotSame(rifle, _scene.Player.ReturnEquipedGun());
        // The pistol and the new rifle; the traded one was destroyed and detached at the end of
        // the buying frame.
        Assert.Equal(2, _scene.Player.transform.childCount);
    }

    [Fact]
    public void WeaponsHudShowsTheEquippedGunAndFollowsABoughtOne()
    {
        Scene.Run(0.7f);
        // Reserve, magazine, capacity and status, as Hud[0] to Hud[3].
        Assert.Equal(new[] { "/ 12", "6", "6", "READY" }, Hud());
        _scene.ShootAt(new Vector3(0, 0, -10));
        Scene.Press(KeyCode.R);
        Scene.Run(0.1f);
        Assert.Equal(new[] { "/ 12", "5", "6", "RELOADING..." }, Hud());
        Scene.Run(1.6f);
        _scene.Player.Money = 50;
        _scene.WalkTo(_scene.Crate.transform.position);
        Scene.Press(KeyCode.E);
        Scene.Run(0.1f);
        // The new rifle's fresh 6 and 12, not the pistol's 11 in reserve after its one-round
        // reload.
        Assert.Equal(new[] { "/ 12", "6", "6", "EQUIPPING..." }, Hud());
    }

    [Fact]
    public void NoRepairWhileAZombieIsCountedAtTheWallUntilItDiesThere()
    {
        Scene.Run(3.5f);
        Assert.Equal(1, _scene.NearWall.zombiesAttacking);
        // (1,0,8) is 2.24 from Wall A's centre, inside its trigger.
        _scene.WalkTo(new Vector3(1, 0, 8));
        Scene.Press(KeyCode.E);
        Assert.Equal(2, _scene.NearWall.Health);
        _scene.ShootAt(_scene.Zombie.transform.position);
        _scene.ShootAt(_scene.Zombie.transform.position);
        Scene.Run(0.1f);
        Assert.Equal(0, _scene.NearWall.zombiesAttacking);
        Scene.Press(KeyCode.E);
        Assert.Equal(3, _scene.NearWall.Health);
        // 25 for the kill plus 10 for the one point repaired.
        Assert.Equal(35, _scene.Player.Money);
    }

    [Fact]
    public void PurchaseRefusedForWantOfPointsOrWhileTheGunReloads()
    {
        _scene.Player.Money = 40;
        _scene.WalkTo(_scene.Crate.transform.position);
        Scene.Run(0.5f);
        Scene.Press(KeyCode.E);
        Assert.Equal(40, _scene.Player.Money);
        _scene.Player.Money = 100;
        // The shot frees room in the magazine, so R can start a reload; the E in the next frame
        // comes while the reload runs.
        _scene.ShootAt(new Vector3(0, 0, -10));
        Scene.Press(KeyCode.R);
        Scene.Press(KeyCode.E);
        Assert.Equal(100, _scene.Player.Money);
        Assert.Equal("Pistol", _scene.Player.ReturnEquipedGun().name);
    }
}
