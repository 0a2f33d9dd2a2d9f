/*
 * Checks the chase level: enemies that stop once the player's bike is close, a helicopter whose
 * shooting depends on the chosen rider, helicopter death and the objective count, the StopCar
 * freeze, and where the bike spawns. The constructor boots before every test. Most tests then
 * build a level with LevelScene.Build and wire the objects by hand, the way the scene would hold
 * them. Time moves forward through Engine.Run and Engine.Frame, so each assert reads the state
 * after a set amount of simulated time.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    public GameplayTests() { Scenes.Boot(); }

    /// <summary>
    /// The object is made inactive, and the stub wakes a MonoBehaviour on attach only if its object
    /// is active, so no script runs before the caller has wired the fields and called
    /// SetActive(true).
    /// </summary>
    static GameObject Thing(string name, Vector3 at, GameObject parent = null, params System.Type[] parts)
    {
        GameObject go = Panel(name, false, parent);
        go.transform.position = at;
        foreach (System.Type part in parts) go.AddComponent(part);
        return go;
    }

    /// <summary>
    /// Wires a CheckDistance as the inspector would: a minimap marker, a Gangsters object with two
    /// hidden gangsters, a biker, a gun 20 units above the car, and a helicopter body with its
    /// health script. The car also serves as its own Helecopter. It is activated last so the
    /// scripts wake with every field set.
    /// </summary>
    static CheckDistance Enemy(EnemyVehicalType type, Vector3 at, bool helicopter = false)
    {
        GameObject car = Thing("Enemy", at, null, typeof(Rigidbody), typeof(RCC_CarControllerV3), typeof(RCC_AICarController), typeof(bl_MiniMapItem));
        car.GetComponent<bl_MiniMapItem>().Marker = Panel("Marker", true);
        GameObject gangsters = Panel("Gangsters", true, car);
        Panel("Gangster1", false, gangsters);
        Panel("Gangster2", false, gangsters);
        CheckDistance check = car.AddComponent<CheckDistance>();
        check.m_VehicalType = type;
        check.isHelicopter = helicopter;
        check.Player = LevelManager.Instance.PlayerMain.transform;
        check.Biker = Panel("Biker", true);
        check.Helecopter = car;
        check.HelicopterGun = Panel("Gun", true, car);
        check.HelicopterGun.transform.position = at + Vector3.up * 20;
        HelicopterHealthScript health = Panel("Body", true, car).AddComponent<HelicopterHealthScript>();
        health.flush = Panel("Flush");
        health.Explosion = Panel("Explosion");
        car.SetActive(true);
        return check;
    }

    [Theory]
    [InlineData(EnemyVehicalType.GreenCar)]
    [InlineData(EnemyVehicalType.ATV)]
    public void Chase_SimpleModeEndsInRange(EnemyVehicalType type)
    {
        LevelScene.Build(true, 6);
        // Starting 60 units away keeps the AI driving for the first half second; the move 10 units
        // to the right of the bike then puts the car in catching range.
        CheckDistance check = Enemy(type, new Vector3(60, 0, 0));
        Engine.Run(0.5f);
        Assert.True(check.GetComponent<RCC_AICarController>().enabled);
        check.transform.position = LevelManager.Instance.CurrentBike.transform.position + Vector3.right * 10;
        Engine.Run(0.5f);
        Assert.False(check.GetComponent<RCC_AICarController>().enabled || check.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(check.GetComponent<Rigidbody>().isKinematic);
        // The marker is expected to be destroyed, and a destroyed object converts to false in the
        // stub.
        Assert.False(check.GetComponent<bl_MiniMapItem>().Marker);
        Assert.True(check.Gangsters.transform.GetChild(1).gameObject.activeSelf);
        // The biker is shown for every enemy type except the ATV.
        Assert.Equal(type != EnemyVehicalType.ATV, check.Biker.activeSelf);
        Assert.True(LevelManager.Instance.arrow.activeSelf && LevelManager.Instance.playerInstruction.activeSelf);
    }

    [Theory]
    [InlineData(1, 8)]
    [InlineData(2, 5)]
    [InlineData(3, 0)]
    public void Chase_OtherModeHelicopterShootsByRider(int rider, int damage)
    {
        // The InlineData pairs give the damage per hit for each rider: 8 for rider 1, 5 for rider
        // 2 and none for rider 3.
        GameManager.Instance.CurrentChracter = rider;
        LevelScene.Build(false, 4).PlayerMain.AddComponent<BoxCollider>().gameObject.AddComponent<FPSPlayer>();
        FPSPlayer player = LevelManager.Instance.PlayerMain.GetComponent<FPSPlayer>();
        CheckDistance check = Enemy(EnemyVehicalType.Helecopter, new Vector3(5, 0, 30), true);
        // At z 30 the helicopter does no damage in 3 s; after the move to z 10 it chases and
        // shoots for 20 s.
        Engine.Run(3f);
        Assert.Equal(100, player.hitPoints);
        check.transform.position = new Vector3(5, 0, 10);
        Engine.Run(20f);
        Assert.True(check.helicopterChase);
        Assert.True(check.GetComponent<RCC_AICarController>().enabled);
        Assert.Equal(damage == 0, player.hitPoints == 100);
        // The loss must be a whole number of hits, so for rider 2 it must be a multiple of 5. With
        // no damage, the divisor 1 avoids a zero modulus, and the line above already requires a
        // loss of 0.
        Assert.Equal(0, (100 - player.hitPoints) % (damage == 0 ? 1 : damage));
    }

    [Fact]
    public void HelicopterHealth_DiesOnceAndCountsObjective()
    {
        LevelScene.Build(true, 6, objective: 2);
        GameManager.Instance.CarObjectives = 1;
        CheckDistance check = Enemy(EnemyVehicalType.Helecopter, new Vector3(0, 50, 300));
        HelicopterHealthScript health = check.GetComponentInChildren<HelicopterHealthScript>();
        // The flash must show at once and be hidden again within 0.6 s.
        health.stratFlush();
        Assert.True(health.flush.activeSelf);
        Engine.Run(0.6f);
        Assert.False(health.flush.activeSelf);
        // 150 damage, and 210 after the next hit, leave the enemy alive; the third hit brings the
        // total to 270, and the CheckDistance must count as gone at once, with no frame in
        // between.
        health.ApplyDamadge(150);
        Engine.Frame();
        Assert.True(check);
        health.ApplyDamadge(60);
        Engine.Frame();
        health.ApplyDamadge(60);
        Assert.False(check);
        Assert.True(health.Explosion.activeSelf);
        Assert.Equal(500, health.GetComponent<Rigidbody>().mass);
        // The objective is counted within 3 s of death, moving one from CarObjectives (1 to 0) to
        // LevelManager.Objectives (0 to 1); the health script itself is gone a second later.
        Engine.Run(3f);
        Assert.Equal(1, LevelManager.Instance.Objectives);
        Assert.Equal(0, GameManager.Instance.CarObjectives);
        Engine.Run(1f);
        Assert.False(health);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StopCar_FreezesInRange(bool helicopter)
    {
        GameObject target = Panel("Target", true);
        target.transform.position = new Vector3(0, 0, 50);
        GameObject vehicle = Thing("Vehicle", Vector3.zero, null, typeof(Rigidbody), typeof(RCC_CarControllerV3), typeof(RCC_AICarController));
        vehicle.SetActive(true);
        StopCar stop = Make<StopCar>("Stop", s => { s.target = target; s.Player = vehicle; s.IsCar = !helicopter; s.isHelicopter = helicopter; s.flush = Panel("Flush"); });
        Engine.Frame();
        Assert.True(vehicle.GetComponent<RCC_AICarController>().enabled);
        // The target moves from 50 units ahead to (10, 0, 10), about 14.1 units from the vehicle
        // at the origin, which puts it in range.
        target.transform.position = new Vector3(10, 0, 10);
        Engine.Frame();
        Assert.True(vehicle.GetComponent<Rigidbody>().isKinematic && !vehicle.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.Equal(helicopter, stop.flush.activeSelf);
        // Only the helicopter turns toward the target: atan2(10, 10) gives a yaw of 45 degrees,
        // while the car keeps 0; the last argument compares to one decimal place.
        Assert.Equal(helicopter ? 45 : 0, vehicle.transform.eulerAngles.y, 1);
    }

    [Theory]
    [InlineData(false, false, 2f)]
    [InlineData(true, false, -2f)]
    [InlineData(true, true, 0f)]
    public void BikeSpawn_RightLeftOrBlocked(bool wallRight, bool wallLeft, float x)
    {
        int pressed = 0;
        LevelManager level = LevelScene.Build(true, 2);
        // Every case expects exactly one click of the enter button, including the one where the
        // bike is not placed.
        level.GetComponent<BikeSpawn>().enterbtn.onClick.AddListener(() => pressed++);
        // A wall at x 2 blocks the right-hand spot, so the bike goes to x -2; adding a wall at x
        // -3.5 blocks the left side too, and the bike stays hidden.
        if (wallRight) Thing("Wall", new Vector3(2f, 0, 0), null, typeof(BoxCollider)).SetActive(true);
        if (wallLeft) Thing("Wall", new Vector3(-3.5f, 0, 0), null, typeof(BoxCollider)).SetActive(true);
        level.GetComponent<BikeSpawn>().StartSpawn();
        Assert.Equal(1, pressed);
        Assert.Equal(x != 0, level.CurrentBike.activeSelf);
        // Comparing the one-decimal strings keeps small float errors in the position from failing
        // the test.
        if (x != 0) Assert.Equal(new Vector3(x, 2, 3).ToString(), level.CurrentBike.transform.position.ToString());
    }

    [Fact]
    public void BikeSpawn_StartsItselfFromLevelSix()
    {
        // At level 6 the spawn runs by itself on the first frame, unlike level 2 above, where
        // StartSpawn is called by hand.
        LevelManager level = LevelScene.Build(true, 6);
        Assert.False(level.CurrentBike.activeSelf);
        Engine.Frame();
        Assert.True(level.CurrentBike.activeSelf);
    }
}
