// The stage's pools and prefabs as the editor had them. Under the Stage: the PoolManager ("Pools") with one
// GameObjectPool per pool (Enemies, Defenders, Balls, Candies, Explotion, HitFx and the special heroes), each over a
// prefab asset; and the prefabs the stage loads by path (Prefabs/Platform, Baby, Path, UI/Wave Indicator).
// Tags: enemies and their "FootCollider" are "Enemy" (babies and every detector look for it), defenders "Defender"
// (the bearded lady), platforms "Platform" (a dragged defender's DistanceDetector). Detector areas, feet, babies and
// the defenders' wide bodies are on layer 2 (Ignore Raycast), so that taps and drags reach the cards and the
// defender's own "Body" (its TapGesture opens the upgrade menu). Clock keys: "Enemies" for enemies, "Defenders"
// for heroes and their bullets, "Root" for the rest.
using System;
using System.Collections.Generic;
using System.Linq;
using Chronos;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    const string PfHeroSkeleton = "Spine/Heroes/hero_SkeletonData";
    const int PfIgnoreRaycast = 2;
    static readonly Dictionary<string, GameObject> pfAssets = new Dictionary<string, GameObject>();

    // A prefab asset, built once.
    static GameObject PfPrefab(string key, Func<GameObject> build)
    {
        if (!pfAssets.TryGetValue(key, out var prefab)) pfAssets[key] = prefab = Host.Prefab(build);
        return prefab;
    }

    static SpriteRenderer PfSprite(GameObject go, string sprite) => go.Add<SpriteRenderer>(s => s.sprite = Asset<Sprite>(sprite));

    static Timeline PfClock(GameObject go, string key) => go.Add<Timeline>(t => t.globalClockKey = key);

    // A detector circle on layer 2 whose EntitiesDetector reports the enemies' feet.
    static EntitiesDetector PfArea(GameObject parent, float radius)
    {
        var area = Child("Area", parent, layer: PfIgnoreRaycast);
        area.Add<CircleCollider2D>(c => c.radius = radius);
        return area.Add<EntitiesDetector>(d => d.colliderTag = "Enemy");
    }

    static void RegisterStagePrefabs()
    {
        Host.RegisterPrefab("Prefabs/Platform", PfPlatform);
        Host.RegisterPrefab("Prefabs/Baby", PfBaby);
        Host.RegisterPrefab("Prefabs/Path", () => Go("Path").Add<DOTweenPath>().gameObject);
        Host.RegisterPrefab("Prefabs/UI/Wave Indicator", PfWaveIndicator);
    }

    static partial void BuildStagePools(GameObject scene)
    {
        var pools = Go("Pools", scene);
        pools.Add<PoolManager>();
        void Pool(string name, int size, Func<GameObject> build, GameObjectPoolData.TypeOfPool type = GameObjectPoolData.TypeOfPool.none) =>
            Go(name, pools).Add<GameObjectPool>(p => { p.poolName = name; p.type = type; p.initialSize = size; p.prefab = PfPrefab(name, build); });
        Pool("Enemies", 8, PfEnemy);
        Pool("Defenders", 6, () => PfDefender("Defender", null));
        Pool("Balls", 10, PfBall);
        Pool("Candies", 20, PfCandy, GameObjectPoolData.TypeOfPool.candy);
        Pool("Explotion", 3, () => PfTimed("Explotion", 1f, typeof(ParticleSystem)));
        Pool("HitFx", 4, PfHitFx);
        Pool("TheLion", 1, () => PfCharger("TheLion", null));
        Pool("TheBear", 1, () => PfCharger("TheBear", PfPrefab("BearPath", () => { var path = Go("BearPath"); PfClock(path, "Defenders"); return path.Add<PathFollower>().gameObject; })));
        Pool("TheKangaroo", 1, () => PfCharger("TheKangaroo", null));
        Pool("TheRingmaster", 1, PfRingmaster);
        Pool("TheFortuneTeller", 1, () => PfTimed("TheFortuneTeller", 30f, typeof(MeshRenderer), typeof(SkeletonAnimation)));
        Pool("TheContortionist", 1, () => PfDefender("TheContortionist", "TheJuggler"));
    }

    // An enemy: its skeleton comes from the data (EnemiesManager.Init); it walks the path by DOTween, is hurt through
    // its feet, carries babies on its "baby" bones and throws candies when it dies. The life bar is mirrored back.
    static GameObject PfEnemy()
    {
        var enemy = Go("Enemy");
        enemy.tag = "Enemy";
        enemy.Add<MeshRenderer>();
        enemy.Add<SkeletonAnimation>();
        PfClock(enemy, "Enemies");
        var health = enemy.Add<Health>();
        enemy.Add<ChangeSpineAnimationSkin>(c => c.percentageChangeSkin = new List<float> { 1f, 0.66f, 0.33f });
        enemy.Add<ElementOutsideScreen>(o => o.bounds = new Vector2(0.5f, 0.5f));
        enemy.Add<EnemyControlBaby>();
        enemy.Add<ThrowLoots>(t => t.poolName = "Candies");
        enemy.Add<Mirror>();
        enemy.Add<DOTweenChronosController>();
        enemy.Add<SetZOrder>();
        enemy.Add<EnemiesManager>();
        var foot = Child("FootCollider", enemy, layer: PfIgnoreRaycast);
        foot.tag = "Enemy";
        foot.Add<BoxCollider2D>(b => b.size = new Vector2(0.8f, 0.5f));

        var bar = Child("LifeBar", enemy, 0, 1.8f);
        bar.Add<RectTransform>();
        var slider = Child("Slider", bar).Add<Slider>(s => s.value = 1);
        Image Part(string name) => Child(name, slider.gameObject).Add<Image>(i => i.color = new Color(1, 1, 1, 0));
        bar.Add<EnemyLifeBar>(l =>
        {
            l.healthScript = health; l.slider = slider;
            l.shadow = Part("Shadow"); l.outline = Part("Outline"); l.background = Part("Background"); l.bar = Part("Bar");
        });
        var mirror = bar.Add<Mirror>();
        enemy.Add<EnemiesAnimationManager>(a => a.UIMirrorComponent = mirror);
        return enemy;
    }

    // A defender (the nine from the Defenders pool, named by DefenderManager.Init; the Contortionist has its own pool,
    // skeleton and bullet). The root's wide circle finds the nearest platform while dragged and the neighbours of a
    // bearded lady (platforms are about 4 apart); "Area" (scaled by the data's areaSize) finds enemies in range.
    static GameObject PfDefender(string name, string ownAttack)
    {
        var defender = Go(name);
        defender.tag = "Defender";
        defender.layer = PfIgnoreRaycast;
        defender.Add<MeshRenderer>();
        defender.Add<SkeletonAnimation>(s => { if (ownAttack != null) s.skeletonDataAsset = Asset<SkeletonDataAsset>(PfHeroSkeleton); });
        defender.Add<CircleCollider2D>(c => c.radius = 2.25f);
        PfClock(defender, "Defenders");
        defender.Add<ChangeSpineAnimationSkin>(c => c.percentageChangeSkin = new List<float>());
        defender.Add<Attack>(a => a.attackType = ownAttack);
        defender.Add<Mirror>();
        defender.Add<DefendersAnimationManager>();
        defender.Add<SimpleDrag>(s => s.enabled = false);
        defender.Add<DistanceDetector>(d => d.tagToDetect = "Platform");
        var openUpgrade = defender.Add<OpenUpgradeUI>();
        var detector = PfArea(defender, 1f);
        defender.Add<DefenderController>(c => c.enemiesDetector = detector);
        var feedback = Child("DesapearFeedBack", defender, 0, 1.5f);
        PfSprite(feedback, "Textures/HUD/clock");
        feedback.SetActive(false);
        defender.Add<DefenderManager>(m => { m.area = detector.gameObject; m.desapearFeedBack = feedback; });
        var inLove = Child("InLove", defender, 0, 2f);
        PfSprite(inLove, "Textures/HUD/heart");
        inLove.SetActive(false);
        var body = Child("Body", defender);
        body.Add<BoxCollider2D>(b => { b.size = new Vector2(1f, 1.6f); b.offset = new Vector2(0, 0.6f); });
        body.Add<TapGesture>(t => { t.tapsNeeded = 1; t.maxDelayBetweenTaps = 0.5f; t.commands.Add(new FloatCommandPair(0, openUpgrade)); });
        return defender;
    }

    // A defender's bullet: flies (AttackAnimation), plays its skeleton (child tagged SkeletonAttack) and hurts what
    // its "Area" (scaled by the ammo's impactArea) holds; hit effects for some ammo.
    static GameObject PfBall()
    {
        var ball = Go("Ball");
        PfClock(ball, "Defenders");
        PfArea(ball, 0.5f);
        var skeleton = Child("Skeleton", ball);
        skeleton.tag = "SkeletonAttack";
        skeleton.Add<MeshRenderer>();
        skeleton.Add<SkeletonAnimation>();
        skeleton.Add<ChangeSpineAnimationSkin>(c => c.percentageChangeSkin = new List<float>());
        skeleton.Add<AttackSkeletonController>();
        ball.Add<AttackManager>();
        ball.Add<AttackAnimation>(a => { a.bullet = skeleton; a.animationCurve = new AnimationCurve(); });
        ball.Add<AttackCollision>();
        ball.Add<HitSpineFxDispatcher>();
        return ball;
    }

    // A candy: hops out (LootAnimation), flies to the candy collector (MoveToTarget), then pays the wallet one candy's
    // worth and goes back to its pool; unpicked, it fades out and goes back.
    static GameObject PfCandy()
    {
        var candy = Go("Candy");
        var sprite = PfSprite(Child("Sprite", candy), "Textures/Loot/candy");
        var shadow = PfSprite(Child("Shadow", candy), "Textures/Loot/shadow");
        shadow.color = new Color(0, 0, 0, 0.5f);
        candy.Add<LootAnimation>(l =>
        {
            l.objectMove = sprite.gameObject; l.shadow = shadow.gameObject; l.range = new Vector2(1.5f, 1.5f);
            l.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1.2f), new Keyframe(0.6f, 0), new Keyframe(0.8f, 0.3f), new Keyframe(1, 0));
        });
        var give = candy.Add<GiveMoneyToWallet>(g => g.money = InfoContainer.candyValue);
        var unspawn = candy.Add<UnspawnCommand>(u => { u.poolName = "Candies"; u.go = candy; });
        candy.Add<MoveToTarget>(m =>
        {
            m.speedBased = true; m.time = 12;
            m.commands.Add(new FloatCommandPair(0, give));
            m.commands.Add(new FloatCommandPair(0, unspawn));
        });
        candy.Add<CandyController>();
        return candy;
    }

    // A pooled object that goes back to its pool a while after each spawn (explosions, the fortune teller).
    static GameObject PfTimed(string name, float seconds, params Type[] components)
    {
        var go = Go(name, (Transform)null, components);
        var skeleton = go.GetComponent<SkeletonAnimation>();
        if (skeleton != null) { skeleton.skeletonDataAsset = Asset<SkeletonDataAsset>(PfHeroSkeleton); skeleton._animationName = "idle_front"; skeleton.loop = true; }
        var unspawn = go.Add<UnspawnCommand>(u => { u.poolName = name; u.go = go; });
        go.Add<OnEnableGesture>(g => g.commands.Add(new FloatCommandPair(seconds, unspawn)));
        return go;
    }

    static GameObject PfHitFx()
    {
        var fx = Go("HitFx");
        fx.Add<MeshRenderer>();
        var skeleton = fx.Add<SkeletonAnimation>();
        SkeletonDataAsset Data(string hero) => Asset<SkeletonDataAsset>("Spine/HitFx/" + hero + "_SkeletonData");
        fx.Add<HitSpineFxController>(h =>
        {
            h.skeleton = skeleton; h.jugglerSkeletonData = Data("juggler"); h.mimeSkeletonData = Data("mime");
            h.oldStrongmanSkeletonData = Data("oldStrongman"); h.magicianSkeletonData = Data("magician");
        });
        return fx;
    }

    // Lion, Kangaroo and Bear: wait where dropped, charge the first enemy entering "Area" (the body's polygon hurts
    // it), then leave: the ExternalDispatcher, dispatched at the end of each attack, calls TurnOffAttackingFlag (the
    // lion back to its pool, the others destroyed).
    // The Bear walks the stage's path (its PathFollower prefab) until it meets one.
    static GameObject PfCharger(string name, GameObject path)
    {
        var hero = Go(name);
        hero.layer = PfIgnoreRaycast;
        hero.Add<MeshRenderer>();
        var skeleton = hero.Add<SkeletonAnimation>(s => s.skeletonDataAsset = Asset<SkeletonDataAsset>(PfHeroSkeleton));
        hero.Add<Mirror>();
        PfClock(hero, "Defenders");
        hero.Add<PolygonCollider2D>(p => p.points = new[] { new Vector2(-0.8f, 0), new Vector2(0.8f, 0), new Vector2(0.8f, 1.5f), new Vector2(-0.8f, 1.5f) });
        PfArea(hero, 1f);
        var leave = hero.Add<UnityEventCommand>(u => u.unityEvent = new UnityEngine.Events.UnityEvent());
        hero.Add<ExternalDispatcher>(d => d.commands.Add(new FloatCommandPair(0.5f, leave)));
        var lion = hero.Add<TheLionController>(c =>
        {
            c.getPath = path; c.colliderTag = "Enemy"; c.spineAnimation = skeleton;
            c.lionAttack = Asset<AudioClip>("Audio/Sfx/" + name + "Attack"); c.lionSetup = Asset<AudioClip>("Audio/Sfx/" + name + "Setup");
        });
        leave.unityEvent.AddListener(lion.TurnOffAttackingFlag);
        return hero;
    }

    // The Ringmaster: throws candies from its hat for a while (Mecanim-driven skeleton with a "candy" bone), then goes.
    static GameObject PfRingmaster()
    {
        var ringmaster = Go("TheRingmaster");
        ringmaster.Add<MeshRenderer>();
        ringmaster.Add<SkeletonAnimator>(s => s.skeletonDataAsset = Asset<SkeletonDataAsset>(PfHeroSkeleton));
        ringmaster.Add<Animator>();
        PfClock(ringmaster, "Defenders");
        ringmaster.Add<ThrowLoots>(t => t.poolName = "Candies");
        var hat = Child("Hat", ringmaster, 0, 1.5f);
        ringmaster.Add<TheRingmasterController>(r => r.hatPosition = hat);
        return ringmaster;
    }

    static GameObject PfPlatform()
    {
        var platform = Go("Platform");
        platform.tag = "Platform";
        PfSprite(platform, "Textures/Stages/platform");
        platform.Add<CircleCollider2D>(c => c.radius = 0.6f);
        platform.Add<PlatformController>();
        return platform;
    }

    // A baby: three looks (babiesStates, each with its Animator), caught by an enemy's feet, gone once off screen.
    static GameObject PfBaby()
    {
        var baby = Go("Baby");
        baby.tag = "Baby";
        baby.layer = PfIgnoreRaycast;
        baby.transform.localScale = EnemyControlBaby.BABY_SCALE;
        baby.Add<SetZOrder>();
        baby.Add<ElementOutsideScreen>(o => o.bounds = new Vector2(0.5f, 0.5f));
        baby.Add<CircleCollider2D>(c => c.radius = 0.75f);
        var states = Enumerable.Range(0, 3).Select(i =>
        {
            var look = Child("Baby" + i, baby);
            PfSprite(look, "Textures/Babies/baby" + i);
            look.Add<Animator>();
            return look;
        }).ToArray();
        baby.Add<BabyController>(b =>
        {
            b.babiesStates = states;
            b.captured = Asset<AudioClip>("Audio/Sfx/BabyCaptured"); b.recovered = Asset<AudioClip>("Audio/Sfx/BabyRecovered");
        });
        return baby;
    }

    static GameObject PfWaveIndicator()
    {
        var indicator = Go("Wave Indicator");
        indicator.Add<RectTransform>();
        indicator.Add<SkeletonGraphic>(s => s.skeletonDataAsset = Asset<SkeletonDataAsset>("Spine/UI/waveIndicator_SkeletonData"));
        PfClock(indicator, "Root");
        indicator.Add<WaveIndicator>();
        return indicator;
    }
}
