// Starts the game: loads the scene, plays it frame by frame as a person would and prints what changes.
using System;
using System.Collections.Generic;
using UnityEngine;

Scene scene = Scene.Load();
// Holds the last value printed for each label, so Show prints a line only when a label's value
// changes.
var shown = new Dictionary<string, string>();

void Show(string what, string value)
{
    if (shown.TryGetValue(what, out string old) && old == value) return;
    shown[what] = value;
    // Time.time is padded to five places with two decimals, e.g. " 1.25s".
    Console.WriteLine($"{Time.time,5:0.00}s  {what}: {value}");
}

void Watch()
{
    GameObject zombie = GameObject.FindGameObjectWithTag("Enemy");
    GameObject target = scene.Zombie.following;
    // Once the zombie object is destroyed, the tag lookup finds no Enemy, so its target is not
    // read.
    Show("zombie", zombie == null ? "dead" : $"heads for {target.name} {target.transform.parent?.gameObject.name}");
    WallCode wall = scene.NearWall;
    Show(wall.gameObject.name, $"health {wall.Health}, planks shown {Scene.PlanksShown(wall)}, zombies at it {wall.zombiesAttacking}");
    Show("player", $"HP {scene.Player.HP}, money {scene.Player.Money}");
    Show("prompt", scene.Player.warningText.text);
    Show("gun", scene.Player.ReturnEquipedGun().name);
    Show("HUD", $"{scene.Hud[1].text} {scene.Hud[0].text} of {scene.Hud[2].text} {scene.Hud[3].text}");
}

// From here on, Watch runs after every frame of every Run, Press and WalkTo.
Scene.AfterFrame = Watch;
Console.WriteLine("A zombie comes.");
Scene.Run(12);
Console.WriteLine("The player shoots twice, then reloads.");
// Taken once, so both shots aim where the zombie stood before the first one.
Vector3 zombieAt = scene.Zombie.transform.position;
scene.ShootAt(zombieAt);
scene.ShootAt(zombieAt);
Scene.Run(0.5f);
Scene.Press(KeyCode.R);
Scene.Run(2);
Console.WriteLine("The player repairs the wall.");
scene.WalkTo(new Vector3(0, 0, 8));
// Each Press is its own frame, so these are three separate key presses.
for (int i = 0; i < 3; i++)
    Scene.Press(KeyCode.E);
scene.WalkTo(new Vector3());
Console.WriteLine("The player buys a gun.");
scene.WalkTo(scene.Crate.transform.position);
Scene.Press(KeyCode.E);
Scene.Run(1);
scene.WalkTo(new Vector3());
