/*
 * Checks combat and level mechanics inside entered chapters. It presses game-panel buttons or
 * calls the hero's damage and buff methods directly, then asserts on positions, hp, states and
 * save fields. The hero's z is read as progress along the level. RunUntil steps frames until a
 * condition holds, and Press and Release send pointer down and up separately, so an attack can be
 * held across other steps. Chapter 4, with saveUpdateVersion 1, is the runner level with walls,
 * coins, props, springs and ropes, and chapter 5 is the wave level. Damage numbers are counted in
 * the UI pool by the prefix of their names.
 */
using System;
using System.Linq;
using com.quatanex.billingsdk.api;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// G1-G8: fighting in a chapter through the game panel's buttons and the level's triggers; the rules they rest on.
public class CombatTests : GameTest
{
    const string Panel = "UiRoot/gamePanel/";
    const string Chapters = "UiRoot/CapterPanelTF/capterTF/";
    const string PickUp = "UiRoot/pickUpPanel/";

    static Player Hero { get { return Player.self; } }
    /// <summary>
    /// Z is the hero's progress along the level, which every runner and reach check reads.
    /// </summary>
    static float Z { get { return Player.self.myTF.position.z; } }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Steps at most seconds × 30 frames and stops once done holds; 3 seconds allows up to 90
        // frames. The assert after the loop fails the test if time runs out.
        for (int i = 0; i < seconds * 30 && !done(); i++) Driver.Frame();
        Assert.True(done());
    }

    // A finger put on a button and lifted after other steps; Hold is the driver's finger held for a time.
    static void Press(string path)
    {
        Assert.True(Shown(path), "not on screen: " + path);
        // Sends only pointer down, so the button stays pressed until Release; Tap, by contrast,
        // presses and lifts at once.
        ExecuteEvents.Execute(Driver.Find(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
    }
    static void Release(string path) { ExecuteEvents.Execute(Driver.Find(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler); }
    static void Hold(string path, float seconds) { Assert.True(Driver.Hold(path, seconds), "not on screen: " + path); }

    static NormalEnemy Enemy(string name) { return GameObject.Find(name).GetComponent<NormalEnemy>(); }
    /// <summary>
    /// An enemy within 1.6 along z counts as in reach, whichever side it is on.
    /// </summary>
    static bool InReach(NormalEnemy enemy) { return Mathf.Abs(enemy.myTF.position.z - Z) < 1.6f; }
    /// <summary>
    /// Counts damage numbers in the UI pool whose names start with the given prefab name, such as
    /// HurtNum or CritNum.
    /// </summary>
    static int Numbers(string prefab) { return Data.self.uiPool.GetComponentsInChildren<UINumber>().Count(n => n.name.StartsWith(prefab)); }
    static void Hit(int attack, DeBuff deBuff = DeBuff.Null) { Hero.SetReceiveAttack(attack, Vector3.zero, false, hurtEffectType.Normal, deBuff); }

    // Chapter 1 with one be-strong charge, used when strong, and the given pet at level 1 fighting (-1: none).
    void EnterWithPet(int pet, bool strong)
    {
        // Grants one be-strong charge. Each pet index also needs its saved level, or it does not
        // fight.
        Saved("savePassChapterI", 1);
        Saved("saveBeStrongNum", 1);
        Saved("savePetI", pet);
        if (pet >= 0) Saved("savePetLevels" + pet, 1);
        Launch();
        Enter(1);
        // The 1.2 seconds let the skill state that be-strong starts play out before the fight
        // begins.
        if (strong) { Tap(Panel + "beStrongBtn"); Driver.Run(1.2f); }
    }

    [Fact]
    public void RunnerStopsAtAWallAndTheJumpButtonLiftsItOverOntoTheGroundBeyond()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(4);
        // After 1.5 seconds the runner has reached the first wall. Half a second later z has not
        // moved, which shows it is stopped there.
        Driver.Run(1.5f);
        float stop = Z;
        Driver.Run(0.5f);
        Assert.Equal(stop, Z);
        Assert.True(Hero.isCollideWall && Hero.isCollideGround);
        Assert.InRange(stop, 3, 4);

        // One jump lifts the hero above 1.5 and clears the wall, so it lands beyond z 6 at ground
        // height.
        Tap(Panel + "runnerModeTF/jump");
        Driver.Run(0.3f);
        Assert.False(Hero.isCollideGround);
        Assert.Equal(Player.StateEnum.Jump, Hero.curStateType);
        Assert.True(Hero.myTF.position.y > 1.5f);
        Driver.Run(1.5f);
        Assert.True(Hero.isCollideGround);
        Assert.True(Z > 6);
        Assert.InRange(Hero.myTF.position.y, -0.05f, 0.05f);
    }

    [Fact]
    public void AttackButtonHitsTheEnemyInReachUntilItDiesAndTheKillFeedsTheComboAndTheGoal()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(2);
        // Holding right for 1.5 seconds brings the hero to z 7 to 8, facing right.
        Hold(Panel + "attackModeTF/right", 1.5f);
        Assert.InRange(Z, 7, 8);
        Assert.True(Hero.isLookRight);
        NormalEnemy enemy = Enemy("Enemy0");
        RunUntil(() => InReach(enemy) && Hero.curStateType == Player.StateEnum.Move, 3);

        Press(Panel + "attackModeTF/attack");
        // The enemy starts at 300 hp, so the first hit takes off between 1 and 200.
        RunUntil(() => enemy.curHp < 300, 1);
        Assert.InRange(enemy.curHp, 100, 299);
        // That hit shows exactly one damage number, either a normal one or a crit.
        Assert.Equal(1, Numbers("HurtNum") + Numbers("CritNum"));
        float z = enemy.myTF.position.z;
        Driver.Frame();
        Assert.True(enemy.myTF.position.z > z);     // knocked back
        // Keeping the attack held for three seconds kills the enemy. The kill adds to the kill
        // count and the combo and moves the goal to 1 of 3.
        Driver.Run(3);
        Release(Panel + "attackModeTF/attack");
        Assert.True(enemy.isDead);
        Assert.Equal(1, Data.self.curKillEnemyNum);
        Assert.True(Data.self.curComboNum >= 2);
        Assert.Equal("(1/3)", TextOf(Panel + "chapterGoal/goal"));
        Driver.Run(1.5f);
        // The dead enemy's object is gone within 1.5 seconds.
        Assert.Null(GameObject.Find("Enemy0"));
    }

    [Fact]
    public void KnockBackShrinksWithTheEnemysDistanceWhenTheHeroFacesLeftToo()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(1);
        Hold(Panel + "attackModeTF/right", 4);      // past the enemy
        NormalEnemy enemy = Enemy("Enemy");
        Tap(Panel + "attackModeTF/left");
        RunUntil(() => InReach(enemy), 2);
        Assert.False(Hero.isLookRight);
        Tap(Panel + "attackModeTF/attack");
        RunUntil(() => enemy.curHp < 300, 1);
        Assert.InRange(enemy.thisRigidbody.velocity.z, -3, -1.9f);     // maxForceZ 4 close up, down to minForceZ 2 at reach's end
    }

    [Fact]
    public void SkillButtonsHitWhatIsInReachThenCoolDownAndBeStrongUsesAPowerUp()
    {
        Saved("savePassChapterI", 1);
        Saved("saveBeStrongNum", 1);
        Launch();
        Enter(1);
        Hold(Panel + "attackModeTF/right", 2);
        NormalEnemy enemy = Enemy("Enemy");
        RunUntil(() => InReach(enemy) && Hero.curStateType == Player.StateEnum.Move, 3);

        Tap(Panel + "skill0");
        // skill0 puts the hero into the Skill state at once. The skill's object is active during
        // the attack and off again after it.
        Assert.Equal(Player.StateEnum.Skill, Hero.curStateType);
        Driver.Run(0.2f);
        Assert.True(Hero._Skills[0].gameObject.activeSelf);
        Driver.Run(1);
        Assert.True(enemy.curHp < 300);
        Assert.False(Hero._Skills[0].gameObject.activeSelf);
        Assert.Equal(Player.StateEnum.Move, Hero.curStateType);
        // A cooldown image that is partly filled shows the skill is cooling down.
        Assert.True(UiMgr.Self.gamePanel.skillCdImages[0].fillAmount > 0);

        Tap(Panel + "skill0");
        // A tap during the cooldown does not start the skill. After four seconds the same tap
        // does.
        Assert.NotEqual(Player.StateEnum.Skill, Hero.curStateType);
        Driver.Run(4);
        Tap(Panel + "skill0");
        Assert.Equal(Player.StateEnum.Skill, Hero.curStateType);
        Driver.Run(1.5f);

        // The counter shows the single seeded charge, and using it sets isBeStrong and starts a
        // skill.
        Assert.Equal("1", TextOf(Panel + "beStrongBtn/num"));
        Tap(Panel + "beStrongBtn");
        Assert.True(Hero.isBeStrong);
        Assert.Equal(Player.StateEnum.Skill, Hero.curStateType);
        Restart();
        // The spent charge reaches the save, leaving 0 after the restart.
        Assert.Equal(0, Data.self.saveBeStrongNum);
    }

    [Fact]
    public void AutoFightNeedsTheVipWhichBillingGrantsThenFightsWithoutATouch()
    {
        Saved("savePassChapterI", 2);
        Launch();
        Enter(2);
        Tap(Panel + "autoFight/ChildrenTF/notAuto");
        // Without the vip, the auto-fight toggle opens the vip panel instead of turning auto-fight
        // on.
        Assert.True(Shown("UiRoot/vipPanel"));
        Tap("UiRoot/vipPanel/buy");
        Driver.Run(1.5f);
        Assert.False(Data.self.saveIsVip3);
        BillingSDKAPI.answerPaid = true;
        Tap("UiRoot/vipPanel/buy");
        Driver.Run(1.5f);
        Assert.True(Data.self.saveIsVip3);
        Assert.False(Shown("UiRoot/vipPanel"));
        // Buying the vip does not switch auto-fight on; a second tap on the toggle does.
        Assert.False(UiMgr.Self.IsAutoFight);

        Tap(Panel + "autoFight/ChildrenTF/notAuto");
        Assert.True(UiMgr.Self.IsAutoFight && Hero.isAutoAttack);
        Assert.True(Shown(Panel + "autoFight/ChildrenTF/alreadyAuto"));
        // With no input, the hero kills within 20 seconds and has moved past z 8 by itself.
        RunUntil(() => Data.self.curKillEnemyNum >= 1, 20);
        Assert.True(Z > 8);
    }

    [Fact]
    public void EnemyInReachHurtsTheHeroAndSetsItOnFire()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(2);
        int hp = Hero.curHp;
        Hold(Panel + "attackModeTF/right", 1.5f);
        RunUntil(() => Hero.curHp < hp, 3);
        // The enemy's hit costs exactly 50 hp and sets the Firing debuff and the Hurt state.
        Assert.Equal(hp - 50, Hero.curHp);
        Assert.Equal(DeBuff.Firing, Hero.curDebuffType);
        Assert.Equal(Player.StateEnum.Hurt, Hero.curStateType);
        Assert.True(Shown(Panel + "beAttackTF"));
        Driver.Run(1.2f);
        // The fire burns a further 20 to 40 over the next 1.2 seconds.
        Assert.InRange(hp - 50 - Hero.curHp, 20, 40);
    }

    [Fact]
    public void CoinsAndPropsAlongTheRunAddCoinsPullAndTurnThemGoldHealAndShield()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(4);
        // One jump clears the first wall, and after that the runner moves on by itself.
        Tap(Panel + "runnerModeTF/jump");
        RunUntil(() => Z > 15, 5);
        Assert.Equal(2, (int)Data.self.saveCoin);
        RunUntil(() => Z > 23, 3);
        Assert.Equal(6, (int)Data.self.saveCoin);     // the silver coins came as gold
        GameObject far = GameObject.Find("FarCoin");
        RunUntil(() => !far.activeSelf, 3);
        Assert.True(Z < 29);                            // pulled in from the side before the hero got there
        Assert.Equal((8, 8), ((int)Data.self.saveCoin, Data.self.curCoinGetNum));

        int max = Hero.maxHp;
        RunUntil(() => Z > 38, 3);
        // The prop near z 38 costs 40 hp, and the one before z 41 heals back to the maximum.
        Assert.Equal(max - 40, Hero.curHp);
        RunUntil(() => Z > 41, 2);
        Assert.Equal(max, Hero.curHp);
        RunUntil(() => Z > 52, 3);
        Assert.Equal(max, Hero.curHp);                  // the shield turned the second enemy away
    }

    [Fact]
    public void ACoinTrailRunsAlongItsPathAtItsSpeedInGameTime()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(1);
        // The trail is built inactive so its fields are set before activation, because Unity runs
        // Awake on an inactive object's components only once it becomes active.
        GameObject trail = new GameObject("CoinTrail");
        trail.SetActive(false);
        SplineController path = trail.AddComponent<SplineController>();
        path.mTransforms = new[] { new GameObject("From").transform, new GameObject("To").transform };
        path.mTransforms[1].position = new Vector3(0, 0, 60);
        yunsuSpline spline = trail.AddComponent<yunsuSpline>();
        spline.spline = path;
        spline.splinePointCount = 10;
        TestMove mover = trail.AddComponent<TestMove>();
        (mover.spline, mover.spline1, mover.speeds, mover.frame) = (spline, path, 30, 20);
        mover.goldCoin = mover.silverCoin = new GameObject("Coin");
        trail.SetActive(true);
        Driver.Run(1);
        Assert.InRange(trail.transform.position.z, 29, 31);
    }

    [Fact]
    public void AWeaponFoundInTheLevelIsLentForItsTimeThenSoldThroughBilling()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(2);
        // Walking left in chapter 2 picks up a weapon. Its panel pauses the game and lends weapon
        // 3, which becomes hero 0's current weapon.
        Hold(Panel + "attackModeTF/left", 1.5f);
        Assert.True(Shown(PickUp));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("专属天子剑，免费体验。", TextOf(PickUp + "Name"));
        SaveWeapon lent = Data.self._savePlayers[0].saveWeapons[3];
        Assert.True(lent.isTempUse);
        Assert.Equal(3, (int)Data.self._savePlayers[0].weaponI);
        // The lent weapon's attack works out to 223.
        Assert.Equal(170 + 17 * 3 + 2, Hero.curWeaponAttack);

        Tap(PickUp + "close/get");
        Assert.False(Shown(PickUp));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown(Panel + "freeUseTF"));
        // After 19 seconds the lend countdown reads 1. Once it ends, the pickup panel comes back
        // offering the weapon for sale.
        Driver.Run(19);
        Assert.Equal("1", TextOf(Panel + "freeUseTF/freeUseText"));
        Driver.Run(1.5f);
        Assert.True(Shown(PickUp + "buy"));
        Assert.Equal("<size=36>8</size>元", TextOf(PickUp + "price"));

        Tap(PickUp + "buy");
        Driver.Run(1.5f);
        // An unpaid answer leaves the weapon not owned; the paid answer grants it and ends the
        // lend.
        Assert.False(lent.isHave);
        BillingSDKAPI.answerPaid = true;
        Tap(PickUp + "buy");
        Driver.Run(1.5f);
        Assert.True(lent.isHave);
        Assert.False(lent.isTempUse || Shown(PickUp));
        Restart();
        Assert.True(Data.self._savePlayers[0].saveWeapons[3].isHave);
    }

    [Fact]
    public void TrapsSpringsRopesAndCameraCuesAlongTheRun()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(4);
        Tap(Panel + "runnerModeTF/jump");
        CameraMgr camera = CameraMgr.self;
        RunUntil(() => Z > 62, 12);
        // Past z 62 the camera keeps cameraViews[1] as its offset from the hero.
        Assert.Equal(camera.cameraViews[1], camera.thisTF.position - Hero.myTF.position);
        RunUntil(() => Z > 69, 2);
        // By z 69 the bomb is gone and the door has risen above 4.
        Assert.Null(GameObject.Find("Bomb"));
        Assert.True(GameObject.Find("Door").transform.position.y > 4);

        RunUntil(() => Hero.curStateType == Player.StateEnum.Dash, 3);
        Assert.True(Hero.IsDisControl);
        // The spring puts the hero in Dash, out of control, and parented to SpringMove until it
        // sets the hero down between z 89 and 91.
        Assert.Equal("SpringMove", Hero.myTF.parent.name);
        RunUntil(() => !Hero.IsDisControl, 3);
        Assert.Null(Hero.myTF.parent);
        Assert.InRange(Z, 89, 91);

        RunUntil(() => Hero.isOnRope, 3);
        // The rope parents the hero to RopeMove and lets go between z 109 and 111.
        Assert.Equal("RopeMove", Hero.myTF.parent.name);
        RunUntil(() => !Hero.isOnRope, 3);
        Assert.InRange(Z, 109, 111);

        Transform falling = GameObject.Find("FallingFloor").transform, rising = GameObject.Find("RisingFloor").transform;
        RunUntil(() => Z > 131, 5);
        // Past z 131 the rising floor is at -0.5. About 1.5 seconds later the falling floor is at
        // -5.5, and the hero is on ground beyond z 136.
        Assert.Equal(-0.5f, rising.position.y, 2);
        Driver.Run(1.5f);
        Assert.Equal(-5.5f, falling.position.y, 2);
        Assert.True(Z > 136 && Hero.isCollideGround);
    }

    [Theory]
    [InlineData(yunsuSpline.KeepKind.Spline)]
    [InlineData(yunsuSpline.KeepKind.Speed)]
    public void TheSpringCarriesTheHeroFromWhereItMeetsItToThePathsEndWithoutAJump(yunsuSpline.KeepKind kind)
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(4);
        // The keep kind is set before the ride, so both modes are checked on the same path.
        GameObject.Find("SpringMove").GetComponent<yunsuSpline>().keepKind = kind;
        Tap(Panel + "runnerModeTF/jump");
        RunUntil(() => Z > 76, 15);
        Vector3 last = Hero.myTF.position;
        float step = 0;
        // Records the largest distance moved in one frame until the hero is past z 85 and back in
        // control, stopping after at most 90 frames.
        for (int i = 0; i < 90 && (Z < 85 || Hero.IsDisControl); i++)
        {
            Driver.Frame();
            step = Mathf.Max(step, Vector3.Distance(last, Hero.myTF.position));
            last = Hero.myTF.position;
        }
        Assert.InRange(Z, 89, 91);
        Assert.InRange(step, 0, 0.45f);     // at most two fixed steps of the ride's 10 a second a frame
    }

    [Fact]
    public void EndlessWavesComeAtTheSpawnPointsAndTheNextComesOnceAllAreDead()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(5);
        // Chapter 5's first wave is two enemies at z 10 and 12.
        var first = Data.self.curAttackModeEnemyBionts.ToList();
        Assert.Equal(2, first.Count);
        Assert.All(first, e => Assert.Contains(e.myTF.position.z, new[] { 10f, 12f }));
        Hold(Panel + "attackModeTF/right", 1);
        Press(Panel + "attackModeTF/attack");
        RunUntil(() => first.All(e => e.isDead), 10);
        Release(Panel + "attackModeTF/attack");
        Driver.Run(0.1f);
        // The next wave of three arrives right after the kill and before 20 seconds, the time at
        // which the timer in the wave-timer test has added its wave, so clearing the wave is what
        // brought it.
        Assert.Equal(3, Data.self.curAttackModeEnemyNum);
        Assert.True(Time.time < 20);
        Assert.Equal("(1/3)", TextOf(Panel + "chapterGoal/goal"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(5)]
    public void SprintingPastTheEnemiesDoesNotWinAKillGoalChapter(int chapter)
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(chapter);
        // Each round is two taps of right one frame apart, then 0.6 seconds; 14 rounds carry the
        // hero past z 45.
        for (int i = 0; i < 14; i++) { Tap(Panel + "attackModeTF/right"); Driver.Frame(); Tap(Panel + "attackModeTF/right"); Driver.Run(0.6f); }
        Driver.Run(4);
        Assert.True(Z > 45);
        // Running past the enemies neither wins the kill-goal chapter nor raises the passed index.
        Assert.False(Data.self.isGameWin || Shown("UiRoot/GameWinPanelTF"));
        Assert.Equal(4, (int)Data.self.savePassChapterI);
    }

    [Fact]
    public void TheBossKnocksTheHeroBackToTheEndOfTheGroundWhereItStays()
    {
        Saved("savePassChapterI", 3);
        Launch();
        UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
        Tap(Chapters + "chapter3");
        Tap(Chapters + "bossChapter/start");
        WaitForControl();
        Hold(Panel + "attackModeTF/right", 4);
        Press(Panel + "attackModeTF/attack");
        RunUntil(() => Z < -9.4f, 30);      // the ground ends at -10
        Driver.Run(3);
        Release(Panel + "attackModeTF/attack");
        Assert.True(Hero.myTF.position.y > -0.05f && Z > -10);     // on the ground or thrown up from it, not falling past its end
    }

    [Theory]
    [InlineData(false, false, -1, 1)]
    [InlineData(true, false, -1, 1.5f)]
    [InlineData(false, true, -1, 1.5f)]
    [InlineData(true, true, 2, 1.72f * 1.5f)]   // the crit pet's multiple replaces the 1.5
    public void HitsDealTheWeaponsAttackTimesCritAndBeStrongMultiples(bool crit, bool strong, int pet, float multiple)
    {
        EnterWithPet(pet, strong);
        // The crit rate is forced to 1 or 0 so the case decides whether the hit crits.
        Hero.curCritRate = crit ? 1 : 0;
        Hold(Panel + "attackModeTF/right", 2);
        NormalEnemy enemy = Enemy("Enemy");
        RunUntil(() => InReach(enemy) && Hero.curStateType == Player.StateEnum.Move, 3);
        Tap(Panel + "attackModeTF/attack");
        Driver.Run(0.3f);
        // The base hit is 112, checked within ±10% plus 1. For example, strong without crit gives
        // 168, which must land between 150.2 and 185.8.
        float expected = 112 * multiple;
        Assert.InRange(300 - enemy.curHp, expected * 0.9f - 1, expected * 1.1f + 1);
        Assert.Equal(crit ? 1 : 0, Numbers("CritNum"));
    }

    [Theory]
    [InlineData(false, false, -1, 100)]
    [InlineData(true, false, -1, 50)]
    [InlineData(false, true, -1, 125)]
    [InlineData(false, false, 1, 89)]
    [InlineData(true, true, 1, 55)]
    public void HitsTakenAreHalvedWhenStrongRaisedByArpAndScaledByThePet(bool strong, bool arp, int pet, int lost)
    {
        EnterWithPet(pet, strong);
        // A 1-damage hit applies Arp, and hp is read after it so that hit is not counted.
        if (arp) Hit(1, DeBuff.Arp);
        int hp = Hero.curHp;
        Hit(100);
        // From a 100 hit: strong halves it to 50, Arp raises it to 125, pet 1 cuts it to 89, and
        // strong with Arp and pet 1 gives 55.
        Assert.Equal(lost, hp - Hero.curHp);
    }

    [Fact]
    public void FireBurnsInTicksForItsTimeAndKillsAtNoHpFrostStopsTheHeroAndArpThawsIt()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(1);
        Hit(10, DeBuff.Firing);
        int hp = Hero.curHp;
        // The fire lasts about three seconds, taking 5 to 6 ticks of 10 to 20, then clears and
        // burns no more.
        Driver.Run(3.2f);
        Assert.Equal(DeBuff.Null, Hero.curDebuffType);
        Assert.InRange(hp - Hero.curHp, 5 * 10, 6 * 20);
        hp = Hero.curHp;
        Driver.Run(1);
        Assert.Equal(hp, Hero.curHp);

        // Frost holds the hero in place through 1.5 seconds of holding right, and control comes
        // back about 0.6 seconds later.
        Hit(10, DeBuff.Forzen);
        float z = Z;
        Hold(Panel + "attackModeTF/right", 1.5f);
        Assert.Equal(z, Z);
        Driver.Run(0.6f);
        Assert.False(Hero.IsDisControl);
        Hold(Panel + "attackModeTF/right", 0.5f);
        Assert.True(Z > z + 2);

        Hit(10, DeBuff.Forzen);
        // Arp right after frost gives control back at once, and both debuffs are gone within 5.2
        // seconds.
        Hit(10, DeBuff.Arp);
        Assert.False(Hero.IsDisControl);
        Driver.Run(5.2f);
        Assert.Equal(DeBuff.Null, Hero.curDebuffType);
        Assert.False(Hero.IsDisControl);

        Hit(10, DeBuff.Firing);
        hp = Hero.curHp;
        RunUntil(() => Hero.curHp < hp, 1);
        // This sets hp to the amount the last tick took, so the next tick of the same size brings
        // hp to 0 and the hero dies.
        Hero.curHp = hp - Hero.curHp;       // one more tick burns it to exactly 0
        RunUntil(() => Hero.curHp <= 0, 1);
        Assert.True(Hero.isDead);
    }

    [Fact]
    public void ShieldTurnsHitsAwayForEightSeconds()
    {
        Saved("savePassChapterI", 1);
        Launch();
        Enter(1);
        int hp = Hero.curHp;
        Hero.SetShieldBuff();
        // A hit at 7.8 seconds is turned away. A hit at 8.1 seconds lands in full.
        Driver.Run(7.8f);
        Hit(100);
        Assert.Equal(hp, Hero.curHp);
        Driver.Run(0.3f);
        Hit(100);
        Assert.Equal(hp - 100, Hero.curHp);
    }

    [Fact]
    public void RegeneratingPetHealsTheHeroEverySecond()
    {
        Saved("savePassChapterI", 1);
        Saved("savePetI", 0);
        Saved("savePetLevels0", 1);
        Launch();
        Enter(1);
        Hit(100);
        int hp = Hero.curHp;
        Driver.Run(3);
        // Pet 0 heals 6 a second, so three seconds give 12 to 18 hp.
        Assert.InRange(Hero.curHp - hp, 2 * 6, 3 * 6);
    }

    [Fact]
    public void WavesComeOnTheirTimerAndClearingTheAssignedWavesWins()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(5);
        Assert.Equal(2, Data.self.curAttackModeEnemyNum);
        Driver.Run(20);
        // After 20 seconds the timer has brought the next wave of three, taking the count from 2
        // to 5.
        Assert.Equal(5, Data.self.curAttackModeEnemyNum);
        Assert.Equal(1, Data.self.curWaveI);
        // Clearing the live enemies once does not win. Clearing the next set brings the wave count
        // to 3, which wins and fills the goal.
        foreach (Biont enemy in Data.self.curAttackModeEnemyBionts.ToList()) enemy.SetReceiveAttack(1000, Vector3.zero);
        Driver.Run(0.2f);
        Assert.False(Data.self.isGameWin);
        foreach (Biont enemy in Data.self.curAttackModeEnemyBionts.ToList()) enemy.SetReceiveAttack(1000, Vector3.zero);
        Driver.Run(0.2f);
        Assert.Equal(3, Data.self.curWaveI);
        Assert.True(Data.self.isGameWin);
        Assert.Equal("(3/3)", TextOf(Panel + "chapterGoal/goal"));
    }

    [Fact]
    public void EndlessWavesGoOnWithTheNextChapterOfWaves()
    {
        Saved("savePassChapterI", 4);
        Saved("saveUpdateVersion", 1);
        Launch();
        Enter(5);
        AttackEndlessMgr mgr = GameObject.Find("AttackEndlessMgr").GetComponent<AttackEndlessMgr>();
        mgr.attackEndlessChapters = new[] { mgr.attackEndlessChapters[0], mgr.attackEndlessChapters[0] };    // two chapters of waves
        // Three clears finish the first chapter of waves.
        for (int wave = 0; wave < 3; wave++)
        {
            foreach (Biont enemy in Data.self.curAttackModeEnemyBionts.ToList()) enemy.SetReceiveAttack(1000, Vector3.zero);
            Driver.Run(0.2f);
        }
        Assert.Equal(2, Data.self.curAttackModeEnemyNum);     // the second chapter's first wave
    }
}
