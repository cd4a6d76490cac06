// Scenes of the framework and its action-RPG level. SceneMain (build index 0) holds the GameState
// that creates the framework's subsystems from prefabs, the menu camera, a clearing main camera and
// the framework's UIElement buttons. SceneLevel1 (build index 1) is added on top of it by the
// LoadLevel1 button: game systems, the player and skeleton prefabs, item prefabs, a following camera
// and the level UI (analog, attack button, inventory, HUD, lifebars, minimap icons).
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Builds the framework's two scenes in code: BuildSceneMain and BuildSceneLevel1 add
	/// components in an order that fixes their wake and Start order. The private helpers make the
	/// prefabs, which the game systems clone later, and wire buttons to receiver operations.
	/// </summary>
	static class FrameworkScenes
	{
		/// <summary>
		/// Stats arrays and the equipped-stat total are this long, so indexing by (int)kStat stays
		/// in range only while kStat's values run from zero without gaps.
		/// </summary>
		static readonly int StatCount = System.Enum.GetNames(typeof(kStat)).Length;

		// ---------------------------------------------------------------- SceneMain

		public static void BuildSceneMain()
		{
			// Only the analytics plug-in is used (GameState.UpdateStatistics reports to it).
			ExternalsEngine externals = Make.Obj("ExternalsEngine").AddComponent<ExternalsEngine>();
			// Purchasing stays off; GameState reports through the analytics flag alone.
			externals.useInAppPurchasing = false;
			externals.useFlurry = true;

			// The menu scene draws no world: its main camera only clears; the level brings its own.
			Make.Camera("Main Camera", null, false, "MainCamera").cullingMask = 0;
			// With ui set, Make.Camera makes this camera orthographic with half the screen height
			// as its size and culls all but the UI layer, so one unit is one pixel; UICamera lets
			// it deliver NGUI touches.
			Camera menuCamera = Make.Camera("MenuCamera", null, true, "MenuCamera");
			menuCamera.gameObject.AddComponent<UICamera>();
			// The controls hang under the menu camera, so their x and y are pixels from the screen
			// centre and only this camera draws them.
			Controls(Make.Ui("Controls", menuCamera.transform).transform);

			// Only logs; it subscribes to InputController's static events when enabled.
			Make.Obj("InputLog").AddComponent<InputEventLog>();

			// OperationManager and StateManager wake before GameState creates the subsystems.
			GameObject root = Make.Obj("GameState");
			root.AddComponent<OperationManager>();
			root.AddComponent<StateManager>();
			// GameState receives each subsystem below as a template GameObject, not a live
			// instance.
			GameState state = root.AddComponent<GameState>();
			state.initialize = true;
			// The DataCenter template carries one menu template per kMenuID value.
			state.dataCenter = DataCenterPrefab();
			state.inputController = Make.Prefab("InputController");
			state.inputController.AddComponent<InputController>();
			state.inputController.AddComponent<InputDetector>();
			state.inputController.AddComponent<GestureRecognizer>().distanceToStartMoving = 5f;
			state.menuEngine = Make.Prefab("MenuEngine");
			state.menuEngine.AddComponent<MenuEngine>();
			state.menuEngine.AddComponent<MenuManager>();
			state.menuEngine.AddComponent<Receiver>();
			state.gameEngine = Make.Prefab("GameEngine");
			state.gameEngine.AddComponent<GameEngine>();
			state.gameEngine.AddComponent<GameCore>();
			state.gameEngine.AddComponent<GameInput>();
			state.messageSystem = Make.Prefab("MessageSystem");
			state.messageSystem.AddComponent<MessageSystem>();
		}

		/// <summary>
		/// Fills intValue only; every other member of the Multitype keeps its default.
		/// </summary>
		static UIElement.Multitype Int(int value)
		{
			return new UIElement.Multitype { intValue = value };
		}

		/// <summary>A button that makes one call: receiver, operation and its params.</summary>
		static UIElement Button(string name, Transform parent, float x, float y, string caption, kReceiver receiver, int operation, params UIElement.Multitype[] param)
		{
			UIElement button = Make.Button<UIElement>(name, parent, x, y, caption);
			// The four arrays describe one call each: receiver[0] runs operation[0], and range[0]
			// is how many entries of param it takes. For example, LoadLevel1 gets range {1}, and
			// Pause gets range {0} with an empty param.
			button.receiver = new[] { receiver };
			button.operation = new[] { operation };
			button.range = new[] { param.Length };
			button.param = param;
			return button;
		}

		/// <summary>UpdateSettings: param[0] the setting, param[1] unused, param[2] the value.</summary>
		static UIElement Setting(string name, Transform parent, float y, string caption, kSettings setting, UIElement.Multitype value)
		{
			// Every setting button sits in the right column at x 140. The blank Multitype fills
			// the unused param[1], so the value lands at param[2] and range is 3.
			return Button(name, parent, 140, y, caption, kReceiver.ReceiverGameState, (int)kGameStateOperation.UpdateSettings, Int((int)setting), new UIElement.Multitype(), value);
		}

		/// <summary>
		/// State actions go in the left column at x -140 and settings in the right at x 140, each
		/// column stepping down 110 pixels from y 350.
		/// </summary>
		static void Controls(Transform ui)
		{
			kReceiver state = kReceiver.ReceiverGameState;
			// ShowMenu takes two params: the menu id and the animation to show it with.
			Button("ShowMainMenu", ui, -140, 350, "Main menu", state, (int)kGameStateOperation.ShowMenu, Int((int)kMenuID.MenuMain), Int((int)kMenuAnimation.MenuAnimationNone));
			Button("LoadLevel1", ui, -140, 240, "Play", state, (int)kGameStateOperation.LoadScene, Int((int)kSceneID.SceneLevel1));
			Button("Pause", ui, -140, 130, "Pause", state, (int)kGameStateOperation.PauseGame);
			Button("Resume", ui, -140, 20, "Resume", state, (int)kGameStateOperation.ResumeGame);

			// Volume travels in floatValue while the other settings use intValue, so each setting
			// has its own Multitype member.
			Setting("SetVolume", ui, 350, "Volume 0.5", kSettings.SettingsVolume, new UIElement.Multitype { floatValue = 0.5f });
			Setting("SetLOD", ui, 240, "Detail high", kSettings.SettingsLOD, Int((int)kLevelOfDetail.LevelOfDetailHigh));
			Setting("SetDifficulty", ui, 130, "Normal", kSettings.SettingsDifficulty, Int((int)kDifficulty.DifficultyNormal));
			// The player cannot type: the name field keeps its default value.
			GameObject username = Make.Ui("UsernameInput", ui, 140, -70);
			// The input and the label beside it start with the same text, so the label matches the
			// input's default value.
			username.AddComponent<UIInput>().value = "Player";
			Make.Label("UsernameText", username.transform, 0, 0, "Player");
			// The setting sends the input's GameObject, not a string, so the receiver reads the
			// name from that object.
			Setting("SetUsername", ui, 20, "Save name", kSettings.SettingsUsername, new UIElement.Multitype { gameObjectValue = username });
		}

		static GameObject DataCenterPrefab()
		{
			GameObject prefab = Make.Prefab("DataCenter");
			// Enum.GetValues returns kMenuID values in ascending value order, and ConvertAll keeps
			// that order, so menus[k] is the menu for the k-th value.
			prefab.AddComponent<DataCenter>().menus = System.Array.ConvertAll((kMenuID[])System.Enum.GetValues(typeof(kMenuID)), MenuPrefab);
			prefab.AddComponent<InformationManager>();
			return prefab;
		}

		/// <summary>A menu: its view id, a title and a button that destroys it again.</summary>
		static GameObject MenuPrefab(kMenuID id)
		{
			// Every kMenuID name must start with "Menu". For example, MenuMain gives "Main", then
			// the prefab "MainMenu", the title "Main menu" and the button "HideMainMenu". A name
			// shorter than four characters would make Substring throw.
			string name = id.ToString().Substring("Menu".Length);
			GameObject menu = Make.Prefab(name + "Menu");
			// The menu root goes on the UI layer so the UI-only menu camera draws its clones; the
			// label and button under it are put on that layer by Make.Ui.
			menu.layer = Make.UiLayer;
			menu.AddComponent<UIView>().menu = id;
			Make.Label(name + "MenuTitle", menu.transform, 0, 300, name + " menu");
			// The close button asks MenuEngine to destroy this same menu by its own id, with no
			// animation.
			Button("Hide" + name + "Menu", menu.transform, 0, -300, "Close", kReceiver.ReceiverMenuEngine, (int)kMenuEngineOperation.DestroyMenuWithAnimation, Int((int)id), Int((int)kMenuAnimation.MenuAnimationNone));
			return menu;
		}

		// ---------------------------------------------------------------- SceneLevel1

		public static void BuildSceneLevel1()
		{
			// Creation order is wake and Start order: data first; GameManager creates the player in its
			// Start, before DamageSystem's Start reads it; the inventory and its equipment slots are
			// awake before EquipmentController loads the saved equipment into them.
			GameData data = Make.Obj("GameData").AddComponent<GameData>();
			FillGameData(data);
			LevelData(Make.Obj("GameSpecificData").AddComponent<GameSpecificData>());
			Make.Obj("ObjectFactory").AddComponent<ObjectFactory>();
			Make.Obj("GameManager").AddComponent<GameManager>();
			Make.Obj("DamageSystem").AddComponent<DamageSystem>();

			// DropSystem's tables line up with FillGameData: itemValues has ten entries, one per
			// item template; attributeA has four, like itemAttributeA; attributeB has nine, like
			// itemAttributeB. Keep these lengths in step when adding items or attributes.
			DropSystem drop = Make.Obj("DropSystem").AddComponent<DropSystem>();
			drop.dropRate = 50;
			drop.itemValues = new[] { 20, 35, 50, 65, 80, 30, 45, 60, 75, 90 };
			drop.qualityValues = new[] { 15, 25 };
			drop.attributeA = new[] { 0, 15, 10, 10 };
			drop.attributeB = new[] { 0, 5, 5, 5, 10, 0, 0, 10, 15 };
			drop.maxLevel = 3;

			GameObject finance = Make.Obj("FinanceSystem");
			FinanceSystem system = finance.AddComponent<FinanceSystem>();
			// All three accounts are children of FinanceSystem, each named and identified by the
			// same string, with positive data bounds.
			system.coinSystem = Account("Coins", finance.transform, AccountingSystem.DataManagementSubSys.kAccountingSystemDataBoundsSetting.kDataBoundsPositive);
			system.experienceSystem = Account("Experience", finance.transform, AccountingSystem.DataManagementSubSys.kAccountingSystemDataBoundsSetting.kDataBoundsPositive);
			// Only experience is incremental; coins and stat points keep the default modification
			// setting.
			system.experienceSystem.dataManager.dataModification = AccountingSystem.DataManagementSubSys.kAccountingSystemDataModificationSetting.kDataModificationIncremental;
			// Two checkpoints, listed in ascending checkpointValue, with ids naming the levels
			// they mark.
			system.experienceSystem.notificationManager.checkpoints = new[]
			{
				new AccountingSystem.NotificationSubSys.CheckpointClass { checkpointValue = 5, id = "Level2" },
				new AccountingSystem.NotificationSubSys.CheckpointClass { checkpointValue = 45, id = "Level3" },
			};
			system.statsSystem = Account("StatPoints", finance.transform, AccountingSystem.DataManagementSubSys.kAccountingSystemDataBoundsSetting.kDataBoundsPositive);

			Make.Obj("SSGlobal").AddComponent<SSGlobal>();

			// Behind and above the player, looking down on it; CameraFollow keeps the offset.
			Camera world = Make.Camera("LevelCamera", null, false, "MainCamera");
			// Make.Camera always makes an orthographic camera; the level view switches back to
			// perspective.
			world.orthographic = false;
			world.fieldOfView = 60f;
			world.transform.position = new Vector3(0f, 5f, -10f);
			world.transform.rotation = Quaternion.Euler(25f, 0f, 0f);
			world.gameObject.AddComponent<CameraFollow>();

			// LevelUi returns the equipment slots indexed by kEquipmentSlot value; index 0 is
			// never filled.
			InventorySlot[] equipSlots = LevelUi();

			EquipmentController equipment = Make.Obj("EquipmentController").AddComponent<EquipmentController>();
			// Sized to StatCount so it lines up with every stats array built by Stats.
			equipment.totalEquippedStats = new float[StatCount];
			kEquipmentSlot[] types = { kEquipmentSlot.EquipmentSlotHelm, kEquipmentSlot.EquipmentSlotArmor, kEquipmentSlot.EquipmentSlotGloves, kEquipmentSlot.EquipmentSlotBoots, kEquipmentSlot.EquipmentSlotWeapon, kEquipmentSlot.EquipmentSlotShield };
			// Each listed type reads equipSlots[(int)t], so every one of these six types must have
			// a value from 1 up, because Inventory fills only indices 1 and higher; index 0 would
			// hand EquipSlot a null slot.
			equipment.slots = System.Array.ConvertAll(types, t => new EquipmentController.EquipSlot { slotType = t, invSlot = equipSlots[(int)t] });
		}

		/// <summary>
		/// One helper for all three finance accounts: the object name doubles as the accounting
		/// service id.
		/// </summary>
		static AccountingSystem Account(string id, Transform parent, AccountingSystem.DataManagementSubSys.kAccountingSystemDataBoundsSetting bounds)
		{
			AccountingSystem account = Make.Obj(id, parent).AddComponent<AccountingSystem>();
			account.accountingServiceID = id;
			account.dataManager.dataBounds = bounds;
			return account;
		}

		/// <summary>
		/// One open level with two enemy entries of the same skeleton type; the second uses angle
		/// count 0 and the drop burst animation.
		/// </summary>
		static void LevelData(GameSpecificData level)
		{
			// Bursts of skeletons on a radius-10 figure around the start; delays in ms.
			level.levelData = new System.Collections.Generic.List<GameSpecificData.LevelData>
			{
				new GameSpecificData.LevelData
				{
					// Marks the level as open.
					isOpen = true,
					enemies = new System.Collections.Generic.List<GameSpecificData.LevelData.Enemy>
					{
						new GameSpecificData.LevelData.Enemy { enemy = kNPCID.NPCSkeleton1H, level = 1, burstCount = 3, burstTimes = 3, burstFigureAngleCount = 3, delayTillNextBurst = 8000 },
						new GameSpecificData.LevelData.Enemy { enemy = kNPCID.NPCSkeleton1H, level = 1, burstCount = 2, burstTimes = 3, burstFigureAngleCount = 0, delayTillNextBurst = 6000, animation = kBurstAnimation.BurstAnimationDrop },
					},
				},
			};
		}

		/// <summary>
		/// Returns a zero-filled array of StatCount entries with only the given stats set; a stat
		/// listed twice keeps its last value. For example, Stats((StatArmor, 5)) is all zeros
		/// except the armor index, which holds 5.
		/// </summary>
		static float[] Stats(params (kStat stat, float value)[] values)
		{
			float[] stats = new float[StatCount];
			foreach (var v in values)
				stats[(int)v.stat] = v.value;
			return stats;
		}

		/// <summary>
		/// baseStats keeps the array passed in, while stats gets its own copy, so changes to
		/// current stats leave the base values intact.
		/// </summary>
		static void SetStats(ActiveObject target, float[] stats)
		{
			target.baseStats = stats;
			target.stats = (float[])stats.Clone();
		}

		/// <summary>
		/// The field is spelled ammount as the GameData type declares it.
		/// </summary>
		static GameData.ItemAttribute Attribute(kStat stat, float amount, string name)
		{
			return new GameData.ItemAttribute { stat = stat, ammount = amount, name = name };
		}

		static void FillGameData(GameData data)
		{
			// Indexed by kItemID as far as the drop table reaches: five axes and five double axes.
			string[] tiers = { "Wooden", "Iron", "Steel", "Imperial", "Soul" };
			// Ten templates are made; item i is an axe for i below 5 and a double axe otherwise,
			// with tier i % 5 + 1.
			data.itemPrefabs = new GameObject[10];
			for (int i = 0; i < 10; i++)
			{
				bool axe = i < 5;
				float tier = i % 5 + 1;
				string name = tiers[i % 5] + (axe ? " Axe" : " Double Axe");
				// For example, i = 7 gives tier 3 and "Steel Double Axe" as a DoubleAxe, with
				// damage 9 to 18 and strength 3. i = 1 gives "Iron Axe", damage 4 to 8, strength
				// 0. The prefab name is the kItemID name for i, or just the number if kItemID has
				// no member with that value.
				data.itemPrefabs[i] = ItemPrefab(((kItemID)i).ToString(), name, axe ? typeof(Axe) : typeof(DoubleAxe), kEquipmentSlot.EquipmentSlotWeapon,
					Stats((kStat.StatMininumDamage, (axe ? 2 : 3) * tier), (kStat.StatMaximumDamage, (axe ? 4 : 6) * tier), (kStat.StatStrenght, axe ? 0 : tier)));
			}
			// Index 0 in both attribute tables is an entry with amount 0 and an empty name, so it
			// changes nothing.
			data.itemAttributeA = new[]
			{
				Attribute(kStat.StatStrenght, 0, ""),
				Attribute(kStat.StatMaximumDamage, 3, "Burning"),
				Attribute(kStat.StatAttackSpeed, 0.1f, "Electric"),
				Attribute(kStat.StatMininumDamage, 2, "Frozen"),
			};
			data.itemAttributeB = new[]
			{
				Attribute(kStat.StatStrenght, 0, ""),
				Attribute(kStat.StatDextirity, 3, "of Fox"),
				Attribute(kStat.StatStrenght, 3, "of Bear"),
				Attribute(kStat.StatMagic, 3, "of Soul"),
				Attribute(kStat.StatHealthPoints, 10, "of Blood"),
				Attribute(kStat.StatLuck, -2, "of Fools"),
				Attribute(kStat.StatStrenght, -2, "of Weak"),
				Attribute(kStat.StatLuck, 3, "of Luck"),
				Attribute(kStat.StatHealthRegeneration, 1, "of Heavens"),
			};

			// The only power: LightFeets, with lifeTime 5 and increaseSpeedBy 0.5.
			GameObject lightFeets = Make.Prefab("LightFeets");
			LightFeets power = lightFeets.AddComponent<LightFeets>();
			power.type = kPowerID.PowerLightFeets;
			power.lifeTime = 5f;
			power.increaseSpeedBy = 0.5f;
			data.powers = new[] { lightFeets };
			// The player and NPC lists each hold a single template.
			data.players = new[] { PlayerPrefab() };
			data.npcs = new[] { SkeletonPrefab() };
		}

		/// <summary>
		/// type must be a component deriving from Item, or the cast fails; the trigger sphere and
		/// the Item tag make the dropped item detectable without blocking movement.
		/// </summary>
		static GameObject ItemPrefab(string prefabName, string objectName, System.Type type, kEquipmentSlot slot, float[] stats)
		{
			GameObject prefab = Make.Prefab(prefabName);
			prefab.tag = "Item";
			Item item = (Item)prefab.AddComponent(type);
			item.objectName = objectName;
			item.equipmentSlot = slot;
			item.pickable = true;
			SetStats(item, stats);
			prefab.AddComponent<SphereCollider>().isTrigger = true;
			prefab.AddComponent<MeshRenderer>();
			return prefab;
		}

		static AnimationClip Clip(string name, float length, WrapMode wrap, params (float time, string function)[] events)
		{
			AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = wrap };
			foreach (var e in events)
				clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
			return clip;
		}

		/// <summary>An attack clip: the blade swings in from the player's left to its place in front by the hit, halfway.</summary>
		static AnimationClip Attack(string name, float length)
		{
			// OnHit fires at half the length and OnAttackFinish at the end. The loop adds four
			// Swing events at 0, L/6, 2L/6 and 3L/6 with angles -90, -60, -30 and 0. For the 0.6 s
			// clips these fall at 0, 0.1, 0.2 and 0.3 s, so the blade reaches its rest (0)
			// together with OnHit at 0.3 s.
			AnimationClip clip = Clip(name, length, WrapMode.Once, (length / 2f, "OnHit"), (length, "OnAttackFinish"));
			for (int i = 0; i <= 3; i++)
				clip.AddEvent(new AnimationEvent { time = length / 6f * i, functionName = "Swing", floatParameter = 30f * i - 90f });
			return clip;
		}

		static GameObject PlayerPrefab()
		{
			GameObject prefab = Make.Prefab("SkeletonKing");
			prefab.tag = "Player";
			Player player = prefab.AddComponent<Player>();
			player.objectName = "Skeleton King";
			// The player's base stats; any stat not listed stays 0.
			SetStats(player, Stats((kStat.StatStrenght, 10), (kStat.StatDextirity, 5), (kStat.StatVitality, 10), (kStat.StatMininumDamage, 10), (kStat.StatMaximumDamage, 14),
				(kStat.StatArmor, 10), (kStat.StatAttackSpeed, 1), (kStat.StatMoveSpeed, 4), (kStat.StatHealthPoints, 100), (kStat.StatEnergyPoints, 20), (kStat.StatRange, 1)));

			// A three-hit combo: the next hit counts from half of the current clip to its end.
			AnimationClip[] attacks = { Attack("Attack1", 0.6f), Attack("Attack2", 0.6f), Attack("Attack3", 0.8f) };
			PlayerController controller = prefab.AddComponent<PlayerController>();
			controller.attackAnimations = attacks;
			controller.comboEnterTime = new[] { 0.5f, 0.5f, 0.5f };
			controller.comboExitTime = new[] { 1f, 1f, 1f };
			// The centre is raised one unit so the body sits on the ground at the object's origin.
			CharacterController body = prefab.AddComponent<CharacterController>();
			body.center = new Vector3(0f, 1f, 0f);
			Animator animator = prefab.AddComponent<Animator>();
			// Pairs combo value i + 1 with clip i, so values 1 to 3 play Attack1 to Attack3 and no
			// clip is tied to 0.
			for (int i = 0; i < attacks.Length; i++)
				animator.Map(controller.animatorCurrentComboMove, i + 1, attacks[i]);
			// HUD texts are placed at a point 2.2 units above the player's origin.
			prefab.AddComponent<HUDOwner>().hudPosition = Make.Obj("HeadPoint", prefab.transform, 0f, 2.2f).transform;
			prefab.AddComponent<SSLocal>();

			// The sword's trigger sits in front of the player.
			Transform slot = Make.Obj("WeaponSlot", prefab.transform, 0.4f, 1f, 0.6f).transform;
			GameObject swordObject = Make.Obj("Sword", slot, 0f, 0f, 0.5f);
			Sword sword = swordObject.AddComponent<Sword>();
			sword.objectName = "Rusty Sword";
			sword.equipmentSlot = kEquipmentSlot.EquipmentSlotWeapon;
			SphereCollider blade = swordObject.AddComponent<SphereCollider>();
			blade.isTrigger = true;
			blade.radius = 0.6f;
			BladeSwing swing = prefab.AddComponent<BladeSwing>();
			swing.slot = slot;
			// rest is the slot's unrotated local position; BladeSwing rotates this offset about
			// the player's vertical axis.
			swing.rest = slot.localPosition;
			return prefab;
		}

		/// <summary>
		/// Only the root's layer is set here; children made through Make.Ui are put on the UI layer
		/// by that helper.
		/// </summary>
		static GameObject UiPrefab(string name)
		{
			GameObject prefab = Make.Prefab(name);
			prefab.layer = Make.UiLayer;
			return prefab;
		}

		static GameObject SkeletonPrefab()
		{
			GameObject prefab = Make.Prefab("Skeleton1H");
			prefab.tag = "Enemy";
			NPC npc = prefab.AddComponent<NPC>();
			npc.objectName = "Skeleton";
			npc.type = kNPCID.NPCSkeleton1H;
			npc.level = 1;
			npc.dropValue = 60;
			npc.coinValue = 5;
			npc.experienceValue = 10;
			npc.attackType = kAttackType.AttackTypeMelee;
			npc.steerSpeed = 3f;
			// Skeleton base stats; stats not listed, such as attack speed, stay 0.
			SetStats(npc, Stats((kStat.StatMininumDamage, 2), (kStat.StatMaximumDamage, 4), (kStat.StatArmor, 5), (kStat.StatMoveSpeed, 3), (kStat.StatHealthPoints, 18)));

			AI ai = prefab.AddComponent<AI>();
			ai.AILookAtQualityLevel = 10;
			ai.AIMoveQualityLevel = 10;
			ai.AIQualityLevel = 5;
			ai.currentMovingMode = AI.kAIMoveMode.kAIMoveModeMovePosition;
			ai.AILookDimension = AI.kAIOrientationDimension.kAIOrientationDimension2D;
			// These three names must match the clip names added to the Animation component below.
			ai.walkAnimation = "walk";
			ai.idleAnimation = "idle";
			ai.attackAnimations = new[] { "attack" };
			Animation animation = prefab.AddComponent<Animation>();
			animation.AddClip(Clip("walk", 1f, WrapMode.Loop), "walk");
			animation.AddClip(Clip("idle", 2f, WrapMode.Loop), "idle");
			// The attack clip loops, so OnHit fires once per 1.2 s loop at 0.6 s.
			animation.AddClip(Clip("attack", 1.2f, WrapMode.Loop, (0.6f, "OnHit")), "attack");

			// Gravity is off, so the skeleton's height does not change under physics.
			prefab.AddComponent<Rigidbody>().useGravity = false;
			CapsuleCollider body = prefab.AddComponent<CapsuleCollider>();
			body.center = new Vector3(0f, 1f, 0f);
			prefab.AddComponent<MeshRenderer>();
			HUDOwner hud = prefab.AddComponent<HUDOwner>();
			hud.hudPosition = Make.Obj("HeadPoint", prefab.transform, 0f, 2.2f).transform;
			// The NPC holds a reference to the same HUDOwner that carries its head point.
			npc.hudOwner = hud;

			// The lifebar template is a 60 x 8 sprite going from green to red; the owner is given
			// the same size.
			GameObject lifebar = UiPrefab("Lifebar");
			UILifebar bar = lifebar.AddComponent<UILifebar>();
			bar.uiSprite = lifebar.AddComponent<UISprite>();
			bar.uiSprite.spriteName = "Lifebar";
			bar.uiSprite.width = 60;
			bar.uiSprite.height = 8;
			bar.startingColor = Color.green;
			bar.endingColor = Color.red;
			LifebarOwner lifebarOwner = prefab.AddComponent<LifebarOwner>();
			lifebarOwner.prefab = lifebar;
			lifebarOwner.size = new Vector2(60f, 8f);

			// The minimap icon and the offscreen arrow each have their own UI template plus an
			// owner on the skeleton that names its texture and size.
			GameObject icon = UiPrefab("MinimapIcon");
			icon.AddComponent<UISprite>();
			icon.AddComponent<UIMinimapIcon>();
			MinimapIconOwner iconOwner = prefab.AddComponent<MinimapIconOwner>();
			iconOwner.prefab = icon;
			iconOwner.textureName = "SkeletonIcon";
			iconOwner.size = new Vector2(12f, 12f);

			GameObject arrow = UiPrefab("OffscreenIndicator");
			arrow.AddComponent<UISprite>();
			arrow.AddComponent<UIOffscreenIndicator>();
			OffscreenIndicatorOwner arrowOwner = prefab.AddComponent<OffscreenIndicatorOwner>();
			arrowOwner.prefab = arrow;
			arrowOwner.textureName = "SkeletonArrow";
			arrowOwner.size = new Vector2(24f, 24f);
			return prefab;
		}

		// ---------------------------------------------------------------- level UI

		/// <summary>A slot sprite scaled to its size in pixels, as NGUI 2 sizes sprites.</summary>
		static UISprite SlotSprite(string name, Transform parent, float x, float y)
		{
			// The size is set twice: as width and height, and as the transform's scale, 70 x 70.
			UISprite sprite = Make.Sprite(name, parent, x, y, "EmptySlot", 70, 70);
			sprite.transform.localScale = new Vector3(70f, 70f, 1f);
			// The collider lets the slot receive NGUI touches.
			sprite.gameObject.AddComponent<BoxCollider>();
			return sprite;
		}

		/// <summary>The level's UI; returns the equipment slots by kEquipmentSlot value.</summary>
		static InventorySlot[] LevelUi()
		{
			// A UI camera as in BuildSceneMain: orthographic, one unit per pixel, drawing only the
			// UI layer.
			Camera uiCamera = Make.Camera("UICamera", null, true);
			uiCamera.gameObject.AddComponent<UICamera>();
			Transform cam = uiCamera.transform;

			// NGUI's root: widgets are laid out for a 768-pixel-high screen (what UIStaticAnalog assumes).
			Transform root = Make.Ui("UIRoot", cam).transform;
			root.localPosition = Vector3.zero;
			// For example, on a 1536-pixel-high screen the scale is 2, so the analog at y -280
			// lands 560 pixels below the centre.
			root.localScale = Vector3.one * (Screen.height / 768f);

			UIStaticAnalog analog = Make.Ui("Analog1", root, -130, -280).AddComponent<UIStaticAnalog>();
			analog.analogID = kAnalogID.Analog1;
			// The touch area is 120 x 120, the same as the background sprite.
			analog.gameObject.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 1f);
			analog.background = Make.Sprite("Analog1Background", analog.transform, 0, 0, "AnalogBackground", 120, 120);
			analog.background.transform.localScale = new Vector3(120f, 120f, 1f);
			analog.pointer = Make.Sprite("Analog1Pointer", analog.transform, 0, 0, "AnalogPointer", 50, 50);
			analog.pointer.transform.localScale = new Vector3(50f, 50f, 1f);
			analog.animationScaleFactor = new Vector3(1.1f, 1.1f, 1f);

			// The attack button calls GameEngine's ButtonPress with the Attack action as its only
			// param.
			Button("Attack", root, 140, -280, "Attack", kReceiver.ReceiverGameEngine, (int)kGameEngineOperation.ButtonPress, Int((int)kGSButtonAction.Attack));

			InventorySlot[] equipSlots = Inventory(Make.Ui("Inventory", root, 0, -30).transform);

			// The HUD and the two containers hang directly under the camera, outside the scaled
			// root, so their coordinates stay in unscaled pixels.
			GameObject hud = Make.Ui("HUD", cam);
			HUDManager manager = hud.AddComponent<HUDManager>();
			// Templates are written into componentPrefabs by kHUDComponentType value: static text
			// gets refresh rate -1 and lifetime 2, reusable text gets 0 and 1.5.
			manager.componentPrefabs[(int)kHUDComponentType.HUDComponentTypeStaticText] = HudText<HUDStaticText>("HUDStaticText", -1f, 2f);
			manager.componentPrefabs[(int)kHUDComponentType.HUDComponentTypeReusableText] = HudText<HUDReusableText>("HUDReusableText", 0f, 1.5f);
			Make.Ui("NPCLifebars", cam);
			Make.Ui("NPCIcons", cam);
			return equipSlots;
		}

		/// <summary>A HUD text: the component places the root, the label child floats and fades.</summary>
		static GameObject HudText<T>(string name, float refreshRate, float lifetime) where T : HUDComponent
		{
			// T must be a HUDComponent; the label is a child of the template root at offset zero,
			// with font size 20.
			GameObject prefab = UiPrefab(name);
			T text = prefab.AddComponent<T>();
			text.positionRefreshRate = refreshRate;
			text.lifetime = lifetime;
			text.label = Make.Label(name + "Label", prefab.transform, 0, 0);
			text.label.fontSize = 20;
			return prefab;
		}

		static InventorySlot[] Inventory(Transform panel)
		{
			InventorySystem inventory = panel.gameObject.AddComponent<InventorySystem>();
			panel.gameObject.AddComponent<InventorySlotNames>();

			// Tab: a 6 x 2 slot background; slots are laid out from its size by InventorySystem.
			inventory.tabPrefab = UiPrefab("InventoryTab");
			InventoryTab tab = inventory.tabPrefab.AddComponent<InventoryTab>();
			inventory.tabPrefab.AddComponent<BoxCollider>();
			// 420 x 140 is six 70-pixel slots by two, matching the slot template's size.
			tab.background = Make.Sprite("TabBackground", inventory.tabPrefab.transform, 0, -105, "InventoryTab", 420, 140);
			tab.background.transform.localScale = new Vector3(420f, 140f, 1f);

			inventory.slotPrefab = UiPrefab("InvSlot");
			UISprite slot = inventory.slotPrefab.AddComponent<UISprite>();
			slot.spriteName = "EmptySlot";
			slot.width = slot.height = 70;
			inventory.slotPrefab.transform.localScale = new Vector3(70f, 70f, 1f);
			inventory.slotPrefab.AddComponent<BoxCollider>();
			inventory.slotPrefab.AddComponent<InventorySlot>();

			inventory.itemPrefab = UiPrefab("InventoryItem");
			inventory.itemPrefab.AddComponent<InventoryItem>();

			// One equipment slot per kEquipmentSlot type, in a row above the tab (same local space).
			InventorySlot[] equipSlots = new InventorySlot[System.Enum.GetNames(typeof(kEquipmentSlot)).Length];
			for (int t = 1; t < equipSlots.Length; t++)
			{
				string type = ((kEquipmentSlot)t).ToString().Substring("EquipmentSlot".Length);
				InventorySlot equip = SlotSprite("Equip" + type, panel, -210 + (t - 1) * 70, 100).gameObject.AddComponent<InventorySlot>();
				equip.isEquipmentSlot = true;
				equipSlots[t] = equip;
			}

			// Both selection bars start hidden.
			inventory.inventorySelectUI = Make.Sprite("InventorySelection", panel, 0, -210, "InventoryActions", 300, 50).gameObject;
			inventory.inventorySelectUI.SetActive(false);
			inventory.equipmentSelectUI = Make.Sprite("EquipmentSelection", panel, 0, 170, "EquipmentActions", 300, 50).gameObject;
			inventory.equipmentSelectUI.SetActive(false);
			return equipSlots;
		}
	}

	/// <summary>
	/// Host aid: the inventory's slots are made at run time as clones with one name; this names each
	/// InvSlot0, InvSlot1, ... by its index so typed commands can reach them.
	/// </summary>
	class InventorySlotNames : MonoBehaviour
	{
		/// <summary>
		/// Equipment slots are skipped so they keep their Equip names; the slot clones must already
		/// exist when Start runs, or they stay unnamed.
		/// </summary>
		void Start()
		{
			foreach (InventorySlot slot in GetComponentsInChildren<InventorySlot>())
				if (!slot.isEquipmentSlot)
					slot.name = "InvSlot" + slot.index;
		}
	}

	/// <summary>
	/// Host aid: the engine's attack clips turn the weapon slot about the player; the stand-in's clips
	/// only send events, so they send Swing with the angle the slot turns to (0 is its rest).
	/// </summary>
	class BladeSwing : MonoBehaviour
	{
		public Transform slot;
		public Vector3 rest;

		/// <summary>
		/// The slot's rest offset turns about the vertical axis. For example, at -90 the offset
		/// (0.4, 1, 0.6) becomes (-0.6, 1, 0.4), to the player's left; at 0 it is back at rest.
		/// </summary>
		void Swing(float angle)
		{
			slot.localRotation = Quaternion.Euler(0f, angle, 0f);
			slot.localPosition = slot.localRotation * rest;
		}
	}

	/// <summary>Host aid: prints the InputController events, which nothing in these scenes listens to.</summary>
	class InputEventLog : MonoBehaviour
	{
		/// <summary>
		/// Subscribing in OnEnable and removing the same handlers in OnDisable keeps a disabled or
		/// destroyed logger off the static events.
		/// </summary>
		void OnEnable()
		{
			InputController.touchBegan += Began;
			InputController.touchMoved += Moved;
			InputController.touchEnd += Ended;
			InputController.touchLong += Long;
			InputController.pinch += Pinch;
		}

		void OnDisable()
		{
			InputController.touchBegan -= Began;
			InputController.touchMoved -= Moved;
			InputController.touchEnd -= Ended;
			InputController.touchLong -= Long;
			InputController.pinch -= Pinch;
		}

		static void Began(Vector2 point) { Debug.Log("[input] touchBegan " + point); }
		static void Moved(Vector2 delta) { Debug.Log("[input] touchMoved " + delta); }
		static void Ended(Vector2 point) { Debug.Log("[input] touchEnd " + point); }
		static void Long(Vector2 point) { Debug.Log("[input] touchLong " + point); }
		/// <summary>
		/// The pinch delta is printed with one decimal in the invariant culture, so the log reads
		/// the same in any locale.
		/// </summary>
		static void Pinch(float delta, Vector2 centre) { Debug.Log("[input] pinch " + delta.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " at " + centre); }
	}
}
