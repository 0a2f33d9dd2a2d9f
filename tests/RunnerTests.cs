/*
 * Tests the runner controllers: the bike and the truck steered by a VirtualJoystick within a road
 * limit, obstacle and opponent collisions, and the cops runner that moves toward a tagged target
 * and fires a bullet. The helpers build each object and assign its private fields through Set.
 * Collisions are delivered with SendMessage.
 */
using UnityEngine;
using Xunit;

public class RunnerTests : GameTest
{
    static VirtualJoystick Stick(float horizontal) { return Make<VirtualJoystick>("Stick", j => j.horizontal = horizontal); }

    static Bike_Runner Bike(VirtualJoystick stick)
    {
        return Make<Bike_Runner>("Bike", b =>
        {
            b.gameObject.AddComponent<Rigidbody>();
            // Each named wheel and particle field gets an active object, and the road limit of 4
            // caps the bike's x.
            foreach (string part in new[] { "LeftWheel", "RightWheel", "LeftWheel1", "RightWheel1", "particelLeft", "particelRight" }) Set(b, part, Panel(part, true));
            Set(b, "virtualJoysticks", stick);
            Set(b, "MaximumRoadPos", 4f);
        });
    }

    [Fact]
    public void BikeRunner_SteersInRoadThenRides()
    {
        GameManager.Instance.selectedBikeType = 2;
        Bike_Runner bike = Bike(Stick(1));
        // Full right stick holds x at 4, with the bike still and its wheels turned, until about 4
        // s. By 4.1 s it rides forward at 30 with bike type 2.
        Engine.Run(3.9f);
        Assert.Equal(4, bike.transform.position.x, 3);
        Assert.Equal(Vector3.zero.ToString(), bike.GetComponent<Rigidbody>().velocity.ToString());
        Assert.NotEqual(0, GameObject.Find("LeftWheel").transform.eulerAngles.x);
        Engine.Run(0.2f);
        Assert.Equal(30, bike.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Theory]
    [InlineData("airplanetag", -1, true)]
    [InlineData("airplanetag", 1, false)]
    [InlineData("oppbar", -1, true)]
    [InlineData("oppbar", 1, false)]
    public void BikeRunner_ObstaclesEndGame(string tag, int singleBonus, bool over)
    {
        // A value of -1 leaves SingleBonus unset. Airplane and barrier hits end the game only in
        // that case; with SingleBonus 1 they do not.
        if (singleBonus >= 0) PlayerPrefs.SetInt("SingleBonus", singleBonus);
        Bike_Runner bike = Bike(Stick(0));
        BoxCollider obstacle = Make<BoxCollider>("Obstacle", o => o.tag = tag);
        bike.gameObject.SendMessage("OnCollisionEnter", new Collision(obstacle));
        Assert.Equal(over, GameManager.Instance.GameStatus == "Loose");
    }

    [Fact]
    public void BikeRunner_KnocksOpponentAside()
    {
        PlayerPrefs.SetInt("SingleBonus", 1);
        Bike_Runner bike = Bike(Stick(0));
        BeizureMove opponent = Make<BeizureMove>("Opponent", o => { o.tag = "opptag"; o.gameObject.AddComponent<BoxCollider>(); });
        // Hitting an "opptag" opponent with SingleBonus 1 leaves GameStatus null and gives the
        // opponent a 2.5 s move; after 2.6 s it sits at x 10, -5 or -10.
        bike.gameObject.SendMessage("OnCollisionEnter", new Collision(opponent.GetComponent<BoxCollider>()));
        Assert.Null(GameManager.Instance.GameStatus);
        Assert.Equal(2.5f, opponent.traveltime);
        Engine.Run(2.6f);
        Assert.Contains(opponent.transform.position.x, new[] { 10f, -5f, -10f });
    }

    [Fact]
    public void TruckRunner_SteersInRoad()
    {
        VirtualJoystick stick = Stick(-1);
        Truck_runner truck = Make<Truck_runner>("Truck", t => { Set(t, "virtualJoystick", stick); Set(t, "MaximumRoadPos", 3f); });
        // Full left stick on a limit of 3 reaches x -3 within 1 s. Half right then moves the truck
        // toward the centre, so after one frame x lies between -2 and 0.
        Engine.Run(1f);
        Assert.Equal(-3, truck.transform.position.x, 3);
        stick.horizontal = 0.5f;
        Engine.Frame();
        Assert.InRange(truck.transform.position.x, -2f, 0f);
    }

    static Cops_Runner Cops(int gun, Vector3 target)
    {
        GameManager.Instance.selectedGunType = gun;
        // The cops find their target by the "bppp" tag; the bullet starts hidden with its collider
        // off.
        Panel("Target", true).tag = "bppp";
        GameObject.Find("Target").transform.position = target;
        Make<BulletController>("Bullet", b => { b.gameObject.AddComponent<MeshRenderer>().enabled = false; b.gameObject.AddComponent<BoxCollider>().enabled = false; });
        return Make<Cops_Runner>("Cops", c =>
        {
            c.gameObject.AddComponent<AudioSource>();
            Animation gun = Make<Animation>("Gun", null, c.gameObject);
            Make<ParticleSystem>("Muzzle", null, Panel("Barrel", true, gun.gameObject)).transform.position = new Vector3(0, 1, 2);
            Set(c, "gunanimation", gun);
            Set(c, "run", new AnimationClip { name = "run" });
            Set(c, "snipe", new AnimationClip { name = "snipe" });
        });
    }

    [Theory]
    [InlineData(0, "run")]
    [InlineData(1, "snipe")]
    public void CopsRunner_FiresNearTargetOncePerFourSeconds(int gun, string clip)
    {
        Cops_Runner cops = Cops(gun, new Vector3(0, 0, 80));
        // At 1 s the cops are at z 20 and have not fired. By 2.1 s they have fired: the bullet is
        // shown and its collider enabled, the gun plays its clip ("run" for gun 0, "snipe" for gun
        // 1), and the muzzle plays.
        Engine.Run(1f);
        Assert.False(BulletController.b.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(20, cops.transform.position.z, 1);
        Engine.Run(1.1f);
        Assert.True(BulletController.b.GetComponent<MeshRenderer>().enabled && BulletController.b.GetComponent<BoxCollider>().enabled);
        Assert.Equal(clip, cops.GetComponentInChildren<Animation>().clip.name);
        Assert.True(cops.GetComponentInChildren<ParticleSystem>().isPlaying);
        // From z 0 the bullet covers 180 units in 3 s, which is 60 per second. 0.6 s later it has
        // been fired again, 2 to 15 units ahead of the cops.
        BulletController.b.transform.position = Vector3.zero;
        Engine.Run(3f);
        Assert.Equal(180, BulletController.b.transform.position.z, 0);
        Engine.Run(0.6f);
        Assert.InRange(BulletController.b.transform.position.z - cops.transform.position.z, 2f, 15f);
    }

    [Theory]
    [InlineData("main", false)]
    [InlineData("blatformtag", true)]
    public void CopsRunner_LeavesOnPlayerOrPlatform(string tag, bool bulletTakenBack)
    {
        Cops_Runner cops = Cops(0, new Vector3(0, 0, 30));
        Engine.Frame();
        // Hitting "main" or "blatformtag" destroys the cops within 0.1 s. Only the platform hit
        // hides the bullet again, and only the "main" hit starts the fader.
        cops.gameObject.SendMessage("OnCollisionEnter", new Collision(Make<BoxCollider>("Hit", h => h.tag = tag)));
        Engine.Run(0.1f);
        Assert.False(cops);
        Assert.Equal(!bulletTakenBack, BulletController.b.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(tag == "main", Fader.Instance.alpha > 0);
    }
}
