/*
 * Builds the whole scene. It creates GameObjects, adds the game's components to them and sets the
 * fields those components read. The Gamemanager, ItemManager and DialogueManager share one object
 * and receive the finished pieces. The constructor builds in a fixed order, because later steps
 * read fields set by earlier ones, such as rewardIcons, questText, the sliders and the player.
 * Objects are found again by name through get, so names also serve as lookup keys. The residents,
 * items and collectors lists are filled while the quests are built and handed to the managers at
 * the end of the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scene: the village, the boss arena and the UI, built from the game's classes with
/// each field wired as the scripts read it. The example and the tests run this same scene.
/// </summary>
public class Village
{
    /// <summary>
    /// The layer index named Ground; the ground object is put on it, and the player's ground mask
    /// selects it as 1 &lt;&lt; 8, which is 256.
    /// </summary>
    public const int groundLayer = 8;

    /// <summary>
    /// Handles that Host reads to build its view; they are set during construction and never
    /// reassigned afterwards.
    /// </summary>
    public GameObject player;
    public GameObject prompt;
    public GameObject questText;
    public GameObject dialogueBox;
    public Image fade;
    public Image inventory;
    public Image[] rewardIcons;
    public Slider health;
    public Slider armor;
    public Slider bossHealth;
    public Slider bossArmor;
    public Image winScreen;
    public Light mainLight;
    public GameObject portal;

    private Gamemanager gamemanager;
    private ItemManager itemmanager;
    private DialogueManager dialoguemanager;
    /// <summary>
    /// The Funken and Rauch prefabs, shared by all five quest places as particles1 and particles2.
    /// </summary>
    private GameObject[] particles;
    /// <summary>
    /// One Outline material shared by every quest item pickup as its outlineShader.
    /// </summary>
    private Material outline = new Material { name = "Outline" };
    /// <summary>
    /// Filled by resident, then copied with ToArray into goToResetForEachLoop.
    /// </summary>
    private List<GameObject> residents = new List<GameObject>();
    /// <summary>
    /// The parent objects of the quest items; the ItemManager receives this list itself, not a
    /// copy.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// The pickup children of the quest items, including the full bucket, which has no giver.
    /// </summary>
    private List<GameObject> collectors = new List<GameObject>();

    public Village()
    {
        Engine.reset();
        LayerMask.setLayerName(groundLayer, "Ground");

        // All three managers share this one object, which carries the Gamemanager tag.
        GameObject manager = make("Gamemanager", 0, 0, 0);
        manager.tag = "Gamemanager";
        gamemanager = manager.AddComponent<Gamemanager>();
        itemmanager = manager.AddComponent<ItemManager>();
        dialoguemanager = manager.AddComponent<DialogueManager>();

        // The ground's top is at y 0: its centre is at -0.5 and its height is 1. At 400 by 400
        // centred on z 50, it spans z -150 to 250, which covers the village and the boss arena at
        // z 100. Its collider is not a trigger, so it is the solid surface the player's controller
        // stops on.
        GameObject ground = make("Boden", 0, -0.5f, 50);
        ground.layer = groundLayer;
        ground.AddComponent<Collider>().size = new Vector3(400, 1, 400);

        // Made before buildQuests, which reads particles[0] and particles[1].
        particles = new[] { prefab("Funken"), prefab("Rauch") };
        // buildUi runs first because buildPlayer reads rewardIcons and the player sliders,
        // resident reads questText, and buildBoss reads the boss sliders.
        buildUi();
        buildSounds();
        buildPlayer();
        buildQuests();
        // buildBoss runs after buildPlayer because it reaches the Sword under the player.
        buildBoss();

        // The main light starts at 2 and the rim light at 0.6; the Gamemanager holds both, and
        // Host prints the main light's intensity.
        mainLight = make("MainLight", 0, 20, 0).AddComponent<Light>();
        mainLight.intensity = 2f;
        Light rimLight = make("RimLight", 0, 20, 0).AddComponent<Light>();
        rimLight.intensity = 0.6f;
        gamemanager.mainLight = mainLight;
        gamemanager.rimLight = rimLight;

        // The portal is built complete, with a trigger and a child light at 0.25, then
        // deactivated, so Host shows "-" for it.
        portal = make("Portal", 0, 1, 20);
        trigger(portal);
        Light portalLight = make("PortalLight", 0, 2, 0, portal).AddComponent<Light>();
        portalLight.intensity = 0.25f;
        portal.AddComponent<BossPortal>().light = portalLight;
        portal.SetActive(false);
        gamemanager.bossPortal = portal;

        gamemanager.pickupText = "e - pick up";
        // ToArray fixes these to the five residents and five pickups made so far.
        gamemanager.goToResetForEachLoop = residents.ToArray();
        gamemanager.questItemCollectors = collectors.ToArray();
        // Passed as the list itself, so the ItemManager and this Village share one list.
        itemmanager.QuestItems = items;
    }

    /// <summary>The object of that name, active or not, that is in the scene.</summary>
    public GameObject get(string name)
    {
        // Searches every object, active or not, and returns the first with that name, or null.
        // Names are not unique: each quest item's parent and its pickup child share a name.
        return Engine.objects.FirstOrDefault(go => go.name == name);
    }

    public T get<T>(string name)
    {
        // If no object has the name, get returns null and this call throws.
        return get(name).GetComponent<T>();
    }

    private void buildUi()
    {
        GameObject fadeGO = make("FadeImage", 0, 0, 0);
        fadeGO.tag = "FadeImage";
        fade = fadeGO.AddComponent<Image>();
        // The fade starts as fully opaque black, alpha 1.
        fade.color = new Color(0, 0, 0, 1);
        gamemanager.FadeImgGO = fadeGO;

        // The quest text and the prompt start hidden, so Host prints "-" for both until they are
        // activated.
        questText = textObject("QuestText");
        questText.SetActive(false);
        prompt = textObject("InteractionText");
        prompt.SetActive(false);
        dialogueBox = make("DialogueBox", 0, 0, 0);
        dialogueBox.SetActive(false);
        gamemanager.QuestTextGO = questText;
        gamemanager.interactionTextObject = prompt;
        itemmanager.QuestTextGO = questText;
        dialoguemanager.dialogueParent = dialogueBox;
        // The dialogue name and text sit under the dialogue box and are hidden with it; the prompt
        // object is shared with the Gamemanager as the interaction text.
        dialoguemanager.dialogueNameText = textObject("DialogueName", dialogueBox);
        dialoguemanager.dialogueText = textObject("DialogueText", dialogueBox);
        dialoguemanager.interactionText = prompt;
        dialoguemanager.enterDialogueText = "e - talk";
        dialoguemanager.nextDialogueText = "e - next";

        GameObject inventoryGO = make("Inventar", 0, 0, 0);
        inventory = inventoryGO.AddComponent<Image>();
        // The inventory starts on LeeresInventar; Host prints the name of its current sprite.
        inventory.sprite = sprite("LeeresInventar");
        itemmanager.QuestItemInventoryImage = inventory;
        itemmanager.QuestItemSprites = new[] { sprite("Axt"), sprite("LeererEimer"), sprite("VollerEimer"), sprite("Muenze"), sprite("Apfel") };

        string[] rewards = { "Fackel", "Fisch", "Infinity", "Schwert", "Schild" };
        // Each reward icon, such as FackelIcon, starts on its Grau sprite; the enabled sprites are
        // kept separately below. The index order Fackel, Fisch, Infinity, Schwert, Schild is what
        // the assignments below rely on.
        rewardIcons = rewards.Select(r => icon(r + "Icon", sprite(r + "Grau"))).ToArray();
        itemmanager.FackelImage = rewardIcons[0];
        itemmanager.FischImage = rewardIcons[1];
        itemmanager.InfinityImage = rewardIcons[2];
        itemmanager.SchwertImage = rewardIcons[3];
        itemmanager.SchildImage = rewardIcons[4];
        itemmanager.enabledFackelSprite = sprite("Fackel");
        itemmanager.enabledFischSprite = sprite("Fisch");
        itemmanager.enabledInfinitySprite = sprite("Infinity");
        itemmanager.enabledSchwertSprite = sprite("Schwert");
        itemmanager.enabledSchildSprite = sprite("Schild");
        // The Fisch icon is one Image shared by the ItemManager, the Gamemanager and, in
        // buildPlayer, PlayerHealth.
        gamemanager.FischImage = rewardIcons[1];
        gamemanager.FischON = itemmanager.enabledFischSprite;

        health = make("HealthBar", 0, 0, 0).AddComponent<Slider>();
        armor = make("ArmorBar", 0, 0, 0).AddComponent<Slider>();
        // BossUI starts inactive with both boss bars under it. The Gamemanager gets it in
        // BossModeStartGOOn and the inventory object in BossModeStartGOOff.
        GameObject bossUi = make("BossUI", 0, 0, 0);
        bossUi.SetActive(false);
        bossHealth = make("BossHealthBar", 0, 0, 0, bossUi).AddComponent<Slider>();
        bossArmor = make("BossArmorBar", 0, 0, 0, bossUi).AddComponent<Slider>();
        gamemanager.BossModeStartGOOn = new[] { bossUi };
        gamemanager.BossModeStartGOOff = new[] { inventoryGO };
    }

    private void buildSounds()
    {
        // The jingle source is tagged QuestSound. Each sound source is on its own active object,
        // so Host prints a sound line for each one.
        GameObject questSound = make("QuestSound", 0, 0, 0);
        questSound.tag = "QuestSound";
        questSound.AddComponent<AudioSource>().clip = clip("QuestJingle", 1);
        gamemanager.Music_Village = sound("Music_Village", clip("Dorfmusik", 90));
        gamemanager.Atmo_Village = sound("Atmo_Village", clip("Dorfatmo", 60));
        gamemanager.Music_Boss_Fight_Start = sound("Music_Boss_Fight_Start", clip("BossIntro", 12));
        gamemanager.Music_Boss_Fight_Loop = sound("Music_Boss_Fight_Loop", clip("BossLoop", 60));
    }

    private void buildPlayer()
    {
        // The village spawn is at (0, 1, 0) and the boss spawn at (0, 1, 90); the player itself
        // starts at (0, 1, -5).
        Transform spawn = make("PlayerSpawn", 0, 1, 0).transform;
        gamemanager.PlayerSpawn = spawn;
        gamemanager.PlayerBossSpawn = make("PlayerBossSpawn", 0, 1, 90).transform;

        player = make("Player", 0, 1, -5);
        player.tag = "Player";
        Player tuning = player.AddComponent<Player>();
        tuning.fishHealAmount = 30;
        tuning.playerAttackDamage = 10;
        PlayerHealth playerHealth = player.AddComponent<PlayerHealth>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        tuning.controller = player.AddComponent<CharacterController>();
        // The controller is 1 by 2 by 1, so with its centre at y 1 its bottom rests on the
        // ground's top at y 0, where Move stops a fall.
        tuning.controller.isTrigger = true;
        tuning.controller.size = new Vector3(1, 2, 1);
        tuning.anim = player.AddComponent<Animator>();
        player.AddComponent<AnimationSounds>();
        movement.audio_src = player.AddComponent<AudioSource>();
        movement.step_sounds = new[] { clip("Schritt1", 0.3f), clip("Schritt2", 0.3f), clip("Schritt3", 0.3f) };
        // GroundCheck sits 1 below the player's centre, at world y 0, which is the player's feet.
        movement.groundCheck = make("GroundCheck", 0, -1, 0, player).transform;
        movement.groundDistance = 0.4f;
        movement.groundMask = new LayerMask { value = 1 << groundLayer };
        playerHealth.healthslider = health;
        playerHealth.armorslider = armor;
        playerHealth.FischImage = rewardIcons[1];
        playerHealth.FischOFF = sprite("FischAus");

        // The sword is a child trigger offset by (0.6, 0, 0.5) and starts inactive; Host pairs it
        // with the player in touch and leaves it out of touchable.
        GameObject swordGO = make("Sword", 0.6f, 0, 0.5f, player);
        trigger(swordGO);
        Sword sword = swordGO.AddComponent<Sword>();
        // The sword and the movement script refer to each other, and the sword also holds the
        // Player component; it gets the boss health later, in buildBoss.
        sword.playermovement = movement;
        sword.player = tuning;
        movement.sword = sword;
        swordGO.SetActive(false);
        // The shield mirrors the sword at x -0.6 and starts inactive; it has no collider.
        GameObject shield = make("Shield", -0.6f, 0, 0.5f, player);
        shield.SetActive(false);
        gamemanager.PlayerGO = player;
        gamemanager.sword = swordGO;
        gamemanager.shield = shield;
        itemmanager.playermov = movement;
        itemmanager.playerhealth = playerHealth;

        // The camera rig follows the player; the camera under it looks down at an angle.
        GameObject rig = make("KameraRig", 0, 1, 0);
        // With the rig turned 45 degrees about y, a camera placed 12 up and 12 back and tilted 45
        // degrees down points straight at the rig's origin.
        rig.transform.rotation = Quaternion.Euler(0, 45, 0);
        rig.AddComponent<FollowPlayerWithoutRotation>().player = player;
        GameObject camera = make("MainCamera", 0, 12, -12, rig);
        // Tagged MainCamera so that Camera.main finds it.
        camera.tag = "MainCamera";
        camera.transform.localRotation = Quaternion.Euler(45, 0, 0);
        camera.AddComponent<Camera>();
    }

    private void buildQuests()
    {
        // Fackel: the miner wants a coin placed at the cave entrance.
        NPCDialogueTrigger bergmann = resident("Bergmann", 10, 0, "Lay a coin at the cave entrance.", new NPCDialogue
        {
            sentencesLoop0 = new[] { "Morning. The mine has been dark for days.", "A coin at the cave entrance would wake the old lamps." },
            sentencesLoopEnd0 = new[] { "The cave is east of the well." },
            sentencesLoop1 = new[] { "Morning. Have we met? I feel I have said this before." },
            sentencesLoopOnlyBoss = new[] { "Go. The day will not wait for you." },
            sentencesLoopFinishedQuest = new[] { "The lamps burn again. Take the torch." },
        });
        // Passing bergmann as giver makes this pickup Bergmann's questitem.
        questItem("Muenze", 4, 14, -4, bergmann);
        GameObject cave = place("Hoehleneingang", 20, 0);
        // The torch is visible from the start and the fish is hidden; reward's last argument
        // chooses which.
        GameObject torch = reward("Fackel", 1, 20, 2, true);
        münzeAblegen caveQuest = cave.AddComponent<münzeAblegen>();
        caveQuest.rewardObj = torch;
        caveQuest.questNPC = bergmann.gameObject;
        caveQuest.interactionCol = cave.GetComponent<Collider>();
        caveQuest.particles1 = particles[0];
        caveQuest.particles2 = particles[1];
        // Every quest place uses a destroyDelay of 2.
        caveQuest.destroyDelay = 2;
        itemmanager.FackelNPC = bergmann.gameObject;
        itemmanager.FackelGo = torch;
        itemmanager.QuestHöhlenEingang = cave;

        // Fisch: the fisher needs the tree cut down so the river runs again.
        NPCDialogueTrigger fischer = resident("Fischer", -10, 0, "Cut down the tree that blocks the river.", new NPCDialogue
        {
            sentencesLoop0 = new[] { "The river has stopped.", "That old tree fell across it. Take my axe." },
            sentencesLoopEnd0 = new[] { "The axe is by the shed." },
            sentencesLoop1 = new[] { "The river has stopped. Again?" },
            sentencesLoopEnd1 = new[] { "Hurry, the fish are waiting." },
            sentencesLoopOnlyBoss = new[] { "Go. The day will not wait for you." },
            sentencesLoopFinishedQuest = new[] { "The river runs! Here, a fish for the road." },
        });
        questItem("Axt", 1, -14, -4, fischer);
        GameObject tree = place("Baum", -20, 0);
        GameObject fish = reward("Fisch", 2, -20, 2, false);
        baumFällen treeQuest = tree.AddComponent<baumFällen>();
        treeQuest.rewardObj = fish;
        treeQuest.questNPC = fischer.gameObject;
        treeQuest.interactionCol = tree.GetComponent<Collider>();
        // The river animator sits on its own object, Fluss, beside the tree; the tree's animator
        // is on the tree itself.
        treeQuest.riverAnimator = make("Fluss", -22, 0, 0).AddComponent<Animator>();
        treeQuest.treeAnimator = tree.AddComponent<Animator>();
        treeQuest.particles1 = particles[0];
        treeQuest.particles2 = particles[1];
        treeQuest.destroyDelay = 2;
        itemmanager.FischNPC = fischer.gameObject;
        itemmanager.FischGo = fish;
        itemmanager.QuestBaum = tree;

        // Infinity: the priest asks for the bells to be rung; no item is needed.
        NPCDialogueTrigger priester = resident("Priester", 0, 10, "Ring the church bells.", new NPCDialogue
        {
            sentencesLoop0 = new[] { "The bells have not rung since the day began again." },
            sentencesLoopEnd0 = new[] { "The bell rope is in the tower." },
            sentencesLoopOnlyBoss = new[] { "Go. The day will not wait for you." },
            sentencesLoopFinishedQuest = new[] { "Do you hear them? Something has changed." },
        });
        // No questItem call names the priest, so his questitem stays unset; he holds the bell
        // script in gLquest instead.
        priester.isPriest = true;
        GameObject bells = place("Glocken", 0, 14);
        GameObject infinity = reward("Infinity", 3, 0, 16, true);
        glockenLäuten bellQuest = bells.AddComponent<glockenLäuten>();
        bellQuest.rewardObj = infinity;
        bellQuest.questNPC = priester.gameObject;
        bellQuest.interactionCol = bells.GetComponent<Collider>();
        // Two bell sources, outside and inside, each on its own active object with a clip of
        // length 5.
        bellQuest.bellsOutside = sound("GlockenAussen", clip("Glocken", 5));
        bellQuest.bellsInside = sound("GlockenInnen", clip("GlockenHall", 5));
        bellQuest.particles1 = particles[0];
        bellQuest.particles2 = particles[1];
        bellQuest.destroyDelay = 2;
        priester.gLquest = bellQuest;
        itemmanager.InfinityNPC = priester.gameObject;
        itemmanager.InfinityGo = infinity;
        itemmanager.InfinityQuestGo = bells;

        // Schwert: the smith needs the oven fire put out with a full bucket.
        NPCDialogueTrigger schmied = resident("Schmied", 10, 10, "Fill the bucket and put out the oven fire.", new NPCDialogue
        {
            sentencesLoop0 = new[] { "My oven is burning out of control!", "Fetch the bucket and fill it at the well." },
            sentencesLoopEnd0 = new[] { "Water! Quickly!" },
            sentencesLoopOnlyBoss = new[] { "Go. The day will not wait for you." },
            sentencesLoopFinishedQuest = new[] { "Saved my forge. The sword is yours." },
        });
        questItem("LeererEimer", 2, 14, 6, schmied);
        // The full bucket has no giver and is tagged vollerEimer. Unlike the other pickups, its
        // script and collider are switched on here. The pickup child is then deactivated, while
        // its parent stays active.
        GameObject fullBucket = questItem("VollerEimer", 3, 16, 6, null);
        fullBucket.tag = "vollerEimer";
        fullBucket.GetComponent<PickupQuestItems>().enabled = true;
        fullBucket.GetComponent<Collider>().enabled = true;
        fullBucket.SetActive(false);
        GameObject oven = place("Ofen", 20, 10);
        GameObject swordReward = reward("Schwert", 4, 20, 12, false);
        feuerLöschen ovenQuest = oven.AddComponent<feuerLöschen>();
        ovenQuest.rewardObj = swordReward;
        ovenQuest.questNPC = schmied.gameObject;
        ovenQuest.interactionCol = oven.GetComponent<Collider>();
        ovenQuest.particles1 = particles[0];
        ovenQuest.particles2 = particles[1];
        ovenQuest.destroyDelay = 2;
        itemmanager.SchwertNPC = schmied.gameObject;
        itemmanager.SchwertGo = swordReward;
        // vollerEimer is the bucket's parent object, and vollerEimerCollector is the pickup under
        // it.
        itemmanager.vollerEimer = fullBucket.transform.parent.gameObject;
        itemmanager.vollerEimerCollector = fullBucket;
        itemmanager.QuestOfen = oven;

        // Schild: the farmer wants apples in the basket instead of pears.
        NPCDialogueTrigger baeuerin = resident("Baeuerin", -10, 10, "Put an apple in the market basket.", new NPCDialogue
        {
            sentencesLoop0 = new[] { "Pears, pears, always pears.", "Bring me an apple for the basket." },
            sentencesLoopOnlyBoss = new[] { "Go. The day will not wait for you." },
            sentencesLoopFinishedQuest = new[] { "An apple! Take my old shield." },
        });
        questItem("Apfel", 5, -14, 6, baeuerin);
        GameObject basket = place("Korb", -20, 10);
        GameObject shieldReward = reward("Schild", 5, -20, 12, false);
        apfelAblegen basketQuest = basket.AddComponent<apfelAblegen>();
        basketQuest.rewardObj = shieldReward;
        basketQuest.questNPC = baeuerin.gameObject;
        basketQuest.interactionCol = basket.GetComponent<Collider>();
        // Birnen shows in the basket at first, and Aepfel starts hidden.
        basketQuest.birnenFirst = make("Birnen", 0, 0.5f, 0, basket);
        basketQuest.apfelSecond = make("Aepfel", 0, 0.5f, 0, basket);
        basketQuest.apfelSecond.SetActive(false);
        basketQuest.particles1 = particles[0];
        basketQuest.particles2 = particles[1];
        basketQuest.destroyDelay = 2;
        itemmanager.SchildNPC = baeuerin.gameObject;
        itemmanager.SchildGo = shieldReward;
        itemmanager.QuestKorb = basket;

        // The places start as resetWorld leaves them: only the bells' script on, no collider on.
        gamemanager.questLocations = new[] { cave, tree, bells, oven, basket };
        // Host lists only enabled triggers as touchable, so none of these places appear there at
        // the start.
        foreach (GameObject location in gamemanager.questLocations)
        {
            location.GetComponent<Collider>().enabled = false;
        }
        caveQuest.enabled = false;
        treeQuest.enabled = false;
        ovenQuest.enabled = false;
        basketQuest.enabled = false;
    }

    private void buildBoss()
    {
        // The boss stands at (0, 1, 100), 10 beyond the boss spawn, with a 4 by 4 by 4 trigger
        // instead of the default 2.
        GameObject bossGO = make("Boss", 0, 1, 100);
        bossGO.tag = "Boss";
        trigger(bossGO).size = new Vector3(4, 4, 4);
        Boss boss = bossGO.AddComponent<Boss>();
        BossHealth bossLife = bossGO.AddComponent<BossHealth>();
        boss.animator = bossGO.AddComponent<Animator>();
        // 1 between attacks and for each normal attack, 3 for the special attack, with a charge
        // time of 20.
        boss.timeBetweenAttacks = 1;
        boss.attack0Length = 1;
        boss.attack1Length = 1;
        boss.attack2Length = 1;
        boss.specialAttackLength = 3;
        boss.specialAttackChargeTime = 20;

        // The three projectile prefabs are made with trigger colliders; the ring and the homing
        // projectile get Rigidbodies, and the shockwave does not.
        GameObject ring = prefab("Ring");
        ring.AddComponent<DestroyOnHit>();
        ring.AddComponent<Rigidbody>();
        GameObject homing = prefab("Homing");
        homing.AddComponent<SeekPlayer>();
        homing.AddComponent<Rigidbody>();
        GameObject shockwave = prefab("Shockwave");
        shockwave.AddComponent<GrowSphere>();
        boss.attack0_projectiles = new[] { ring };
        boss.attack1_projectiles = new[] { homing };
        boss.specialAttack_projectile = shockwave;
        boss.attack0_sounds = new[] { clip("Ring1", 0.5f), clip("Ring2", 0.5f) };
        boss.attack1_sounds = new[] { clip("Zischen", 0.5f) };
        boss.specialAttack_jump_and_landing = clip("Sprung", 1.8f);
        boss.specialAttack_shockwave_sound = clip("Schockwelle", 2);
        // The three attack sources have no clip; the attack clips are held on the boss separately.
        boss.audio_src_attack0 = sound("BossAttack0", null);
        boss.audio_src_attack1 = sound("BossAttack1", null);
        boss.audio_src_specialAttack = sound("BossSpecial", null);

        GameObject win = make("WinScreen", 0, 0, 0);
        winScreen = win.AddComponent<Image>();
        // The win screen starts white and fully transparent and is inactive, so Host prints "-"
        // until it is activated, then its alpha and the win text.
        winScreen.color = new Color(1, 1, 1, 0);
        win.SetActive(false);
        GameObject winText = textObject("WinText");
        // The text is set now and hidden, so activating it is enough to show it.
        winText.GetComponent<TextMeshProUGUI>().text = "The day is over. You won.";
        winText.SetActive(false);
        bossLife.bossHealthSlider = bossHealth;
        bossLife.bossArmorSlider = bossArmor;
        bossLife.WinScreenGO = win;
        bossLife.textmp = winText;
        gamemanager.boss_script = boss;
        gamemanager.bossHealth = bossLife;
        // Depends on buildPlayer having made the Sword under the player.
        player.GetComponentInChildren<Sword>().bosshealth = bossLife;
    }

    // A resident with a collider to talk in and its lines; each string[] left out is empty, as
    // the engine loads arrays that were left empty.
    private NPCDialogueTrigger resident(string name, float x, float z, string quest, NPCDialogue dialogue)
    {
        GameObject go = make(name, x, 1, z);
        trigger(go);
        dialogue.name = name;
        // Reflection fills every public string[] field that is still null with an empty array.
        // Bergmann, for example, leaves out sentencesLoopEnd1 and gets new string[0].
        foreach (var field in typeof(NPCDialogue).GetFields().Where(f => f.FieldType == typeof(string[]) && f.GetValue(dialogue) == null))
        {
            field.SetValue(dialogue, new string[0]);
        }
        NPCDialogueTrigger talk = go.AddComponent<NPCDialogueTrigger>();
        talk.dialogue = dialogue;
        // Every resident writes its quest text into the one shared questText object.
        talk.questAssignText = quest;
        talk.questAssignTextGO = questText;
        residents.Add(go);
        return talk;
    }

    // A quest item: the parent that is removed on pickup, and the pickup under it whose script
    // and collider stay off until the resident gives the quest.
    private GameObject questItem(string name, int index, float x, float z, NPCDialogueTrigger giver)
    {
        // The parent, at height 0.5, holds the model with a Standard material; the pickup child at
        // local (0, 0, 0) shares the name and holds the trigger.
        GameObject item = make(name, x, 0.5f, z);
        Renderer model = item.AddComponent<Renderer>();
        model.material = new Material { name = "Standard" };
        GameObject collector = make(name, 0, 0, 0, item);
        PickupQuestItems pickup = collector.AddComponent<PickupQuestItems>();
        // The indices that buildQuests passes run from 1 to 5 across the five items.
        pickup.index = index;
        pickup.interactionCol = trigger(collector);
        pickup.interactionCol.enabled = false;
        pickup.enabled = false;
        pickup.outlineRenderer = model;
        pickup.outlineShader = outline;
        // Only the full bucket passes null, so it is no resident's questitem.
        if (giver != null)
        {
            giver.questitem = collector;
        }
        items.Add(item);
        collectors.Add(collector);
        // Returns the pickup child, not the parent; buildQuests reaches the parent through
        // transform.parent.
        return collector;
    }

    private GameObject place(string name, float x, float z)
    {
        // A quest place is an object at height 1 with the default 2-unit trigger.
        GameObject go = make(name, x, 1, z);
        trigger(go);
        return go;
    }

    // A reward stays visible and inert until its quest is done, or hidden until its place
    // shows it.
    private GameObject reward(string name, int index, float x, float z, bool visible)
    {
        GameObject go = make(name, x, 0.5f, z);
        trigger(go);
        // rewardIndex counts from 1 in the rewardIcons order: Fackel 1 through Schild 5.
        go.AddComponent<RewardItem>().rewardIndex = index;
        // A hidden reward is skipped by Host's activeCollider, so touch cannot reach it until it
        // is activated.
        go.SetActive(visible);
        return go;
    }

    private GameObject prefab(string name)
    {
        // Unlike make, this sets no parent and no position.
        GameObject go = new GameObject(name);
        trigger(go);
        Engine.makePrefab(go);
        return go;
    }

    private static GameObject make(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        // The position is local; for a top-level object with a null parent it is also the world
        // position.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static Collider trigger(GameObject go)
    {
        Collider collider = go.AddComponent<Collider>();
        collider.isTrigger = true;
        // Every trigger is 2 by 2 by 2 unless it is resized afterwards, as the boss's is.
        collider.size = new Vector3(2, 2, 2);
        return collider;
    }

    private static GameObject textObject(string name, GameObject parent = null)
    {
        GameObject go = make(name, 0, 0, 0, parent);
        go.AddComponent<TextMeshProUGUI>();
        return go;
    }

    private static Image icon(string name, Sprite sprite)
    {
        Image image = make(name, 0, 0, 0).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    private static AudioSource sound(string name, AudioClip clip)
    {
        AudioSource source = make(name, 0, 0, 0).AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    private static Sprite sprite(string name)
    {
        // Sprites carry only a name, and Host prints sprite names, so these names are what appears
        // in the output.
        return new Sprite { name = name };
    }

    private static AudioClip clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }
}
