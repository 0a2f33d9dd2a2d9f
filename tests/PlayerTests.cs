/*
 * Tests player-side components, some alone and some on a built level: getting on and off a bike,
 * gun ammo loaded from the save, the health bar, rider IK on an Animator, a traffic sudden-brake
 * trigger and several small scene pieces. Triggers and collisions are delivered with SendMessage.
 * Engine.Run advances time so each assert falls just before or after a delay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    public PlayerTests() { Scenes.Boot(); }

    [Fact]
    public void Bike_GetOnBlockedUntilOffThenOff()
    {
        LevelManager level = LevelScene.Build(true, 6, setup: m =>
        {
            // BikeDrop goes on Bike[0], the bike the default CurrentBike of 1 selects, so
            // CurrentBike carries it.
            BikeDrop d = m.Bike[0].AddComponent<BikeDrop>();
            d.BikeRider = new[] { Panel("Rider1"), Panel("Rider2") };
            d.BikeCamera = Panel("BikeCamera");
            d.BikeCamera.AddComponent<AudioListener>();
            d.bikeenter = Panel("BikeTrigger", true);
            d.VehcileControls = Panel("VehicleControls", true);
            d.HumanControls = Panel("HumanControls", true);
            d.map = Make<bl_MiniMap>("Map");
        });
        // PlayerRoot and its "FPS Player" child are what the bike hides on entry and shows again
        // on exit.
        GameObject root = Panel("PlayerRoot", true);
        Transform fps = Panel("FPS Player", true, root).transform;
        BikeEnter enter = Make<BikeEnter>("EnterTrigger", e => e.BikeEnterBtn = Panel("EnterButton"), root);
        Engine.Frame();
        BikeDrop bike = level.CurrentBike.GetComponent<BikeDrop>();
        bike.tag = "Bike";
        // A trigger hit from an object tagged "Bike" shows the enter button.
        enter.gameObject.SendMessage("OnTriggerEnter", bike.gameObject.AddComponent<BoxCollider>());
        Assert.True(enter.BikeEnterBtn.activeSelf);
        enter.CarEnter();
        // One second after entering, the rider and vehicle controls are on and human controls are
        // off. The bike camera's listener is enabled, the minimap follows the bike, and the player
        // root and the button are hidden.
        Engine.Run(1f);
        Assert.True(bike.BikeRider[0].activeSelf && bike.VehcileControls.activeSelf && !bike.HumanControls.activeSelf);
        Assert.True(bike.BikeCamera.GetComponent<AudioListener>().enabled);
        Assert.Same(bike.gameObject, bike.map.m_Target);
        Assert.False(root.activeSelf || enter.BikeEnterBtn.activeSelf);
        // With vehicle controls turned off, Act does not switch them back on within a second.
        bike.VehcileControls.SetActive(false);
        // RequireReceiver makes SendMessage log an error if no component handles Act.
        bike.SendMessage("Act", root, SendMessageOptions.RequireReceiver);
        Engine.Run(1f);
        Assert.False(bike.VehcileControls.activeSelf);
        Make<SetBike>("ExitButton").Bikeexit();
        // Three seconds after exit the game is in equipped mode and the player stands at the bike
        // position plus (3, 2, -3). The map follows the FPS player, and the bike, the rider and
        // the enter trigger are hidden.
        Engine.Run(3f);
        Assert.True(LevelManager.Instance.IsEqipedMode && root.activeSelf && bike.HumanControls.activeSelf);
        Assert.Same(fps.gameObject, bike.map.m_Target);
        Assert.Equal((bike.transform.position + new Vector3(3, 2, -3)).ToString(), fps.position.ToString());
        Assert.False(bike.gameObject.activeSelf || bike.BikeRider[0].activeSelf || bike.bikeenter.activeSelf);
        // After a respawn, Act brings the vehicle controls back within 6 s.
        level.GetComponent<BikeSpawn>().Spawn();
        bike.SendMessage("Act", root, SendMessageOptions.RequireReceiver);
        Engine.Run(6f);
        Assert.True(bike.VehcileControls.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Guns_AmmoFromSave(bool unlimited)
    {
        Edit(d => { d.isUnlimitedAmmo = unlimited; d.Guns[1].isUnlock = true; d.Guns[1].Ammo = 20; });
        WeaponBehavior[] weapons = Enumerable.Range(0, 7).Select(i => Make<WeaponBehavior>("Weapon" + i)).ToArray();
        Make<PlayerWeapons>("Weapons", w => w.weaponOrder = weapons.Select(x => x.gameObject).ToArray());
        Make<SetGuns>("SetGuns");
        // Weapons 1 and 2 are owned and weapon 3 is not. With limited ammo, weapon 1 has 30 loaded
        // and 60 spare, and weapon 2 gets the saved 20 loaded and 0 spare. Unlimited ammo gives
        // both 30 loaded and 1000 spare.
        Assert.True(weapons[1].haveWeapon && weapons[2].haveWeapon && !weapons[3].haveWeapon);
        Assert.Equal(unlimited ? new[] { 30, 1000, 30, 1000 } : new[] { 30, 60, 20, 0 },
            new[] { weapons[1].bulletsLeft, weapons[1].ammo, weapons[2].bulletsLeft, weapons[2].ammo });
    }

    [Fact]
    public void Health_BarFollowsAndDiesOnce()
    {
        Make<HealthText>("Health");
        FPSPlayer player = Make<FPSPlayer>("Player");
        SetPlayerHealth bar = Make<SetPlayerHealth>("Bar", b => b.healthbar = Make<Image>("HealthBar"));
        // 60 damage leaves the bar at 0.4 and alive; another 50 marks it dead.
        player.ApplyDamage(60);
        Engine.Frame();
        Assert.Equal(0.4f, bar.healthbar.fillAmount, 3);
        Assert.False(bar.Isdead);
        player.ApplyDamage(50);
        Engine.Frame();
        Assert.True(bar.Isdead);
    }

    [Fact]
    public void RiderIK_PinsWhileActive()
    {
        Transform hand = Panel("Hand", true).transform;
        hand.position = new Vector3(1, 2, 3);
        GangstaerAtvAnimation rider = Make<GangstaerAtvAnimation>("Rider", r =>
        {
            r.gameObject.AddComponent<Animator>();
            r.ikActive = true;
            r.IKPoints = new GangstaerAtvAnimation.IKPoint { leftHand = hand };
        });
        // While ikActive is on, the left hand is pinned to the hand transform and the right foot
        // has full weight. Turning it off drops the right hand's rotation weight to 0, while the
        // left hand's stays 1.
        Engine.Frame();
        Animator animator = rider.GetComponent<Animator>();
        Assert.Equal(hand.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));
        rider.ikActive = false;
        Engine.Frame();
        Assert.Equal(0, animator.GetIKRotationWeight(AvatarIKGoal.RightHand));
        Assert.Equal(1, animator.GetIKRotationWeight(AvatarIKGoal.LeftHand));
    }

    [Fact]
    public void SuddenBrake_WaitsBrakesReleases()
    {
        // The lane has two points, and the brake's starting point is point 1, which the car
        // reserves below.
        TSMainManager manager = Make<TSMainManager>("Traffic", t => t.lanes = new[] { new TSLaneInfo { points = new[] { new TSPoints(), new TSPoints() } } });
        TSSimpleCar car = Make<TSSimpleCar>("Car", c => { c.gameObject.AddComponent<TSTrafficAI>(); c.gameObject.AddComponent<TSNavigation>(); });
        TSEventTriggerSuddenBrake brake = Make<TSEventTriggerSuddenBrake>("Brake", b => { b.stopTime = 2; b.startingPoint.point = 1; });
        Assert.False(brake.spawnCarOnStartingPoint);
        brake.gameObject.SendMessage("OnTriggerEnter", car.gameObject.AddComponent<BoxCollider>());
        // At 1 s the trigger has fired but the car's AI is still enabled.
        Engine.Run(1f);
        Assert.True(brake.isTriggered && car.GetComponent<TSTrafficAI>().enabled);
        manager.lanes[0].points[1].carwhoReserved = car.GetComponent<TSTrafficAI>();
        // With point 1 reserved by the car, by 2.9 s the AI and navigation are off and speed is 0.
        // Within another 0.5 s both are back on, speed is positive, and the brake's tAI is null.
        Engine.Run(1.9f);
        Assert.False(car.GetComponent<TSTrafficAI>().enabled || car.GetComponent<TSNavigation>().enabled);
        Assert.Equal(0, car.speed);
        Engine.Run(0.5f);
        Assert.True(car.GetComponent<TSTrafficAI>().enabled && car.GetComponent<TSNavigation>().enabled && car.speed > 0);
        Assert.Null(brake.tAI);
    }

    [Fact]
    public void SmallPieces_ArrowTilesMoney()
    {
        Camera camera = Make<Camera>("Camera", c => c.tag = "MainCamera");
        camera.transform.eulerAngles = new Vector3(0, 90, 0);
        ArrowLookScript arrow = Make<ArrowLookScript>("Arrow");
        RevealTiles tile = Make<RevealTiles>("Tile", t => Make<Image>("Icon", null, t.gameObject));
        AudioSource pickup = Make<AudioSource>("Player");
        MoneyInstantiate money = Make<MoneyInstantiate>("Money", m => Set(m, "moneyPartical", Panel("MoneyParticles", true)));
        // After one frame the arrow faces along the camera's forward, the tile has found its
        // "Icon" image, and the money particles are cloned at (0, 1, 0). At 1 s the pickup sound
        // on "Player" plays and the money object is gone; the tile is destroyed by 5 s.
        Engine.Frame();
        Assert.Equal(camera.transform.forward.ToString(), arrow.transform.forward.ToString());
        Assert.Equal("Icon", tile.icon.name);
        Assert.Equal(Vector3.up, GameObject.Find("MoneyParticles(Clone)").transform.position);
        Engine.Run(1f);
        Assert.True(pickup.isPlaying);
        Assert.False(money);
        Engine.Run(4f);
        Assert.False(tile);
    }
}
