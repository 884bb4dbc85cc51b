/*
 * Flies the player character in a side-scrolling run. It spawns the chosen model, runs an intro
 * glide, and then turns held input into upward thrust or a downward pull while keeping the height
 * inside a band and ramping GameGlobal.speed. Trigger contacts lead to pickups, damage and
 * warnings, and hits lower lifeCount until DestroyRocket ends the run. A treasure pickup draws a
 * weighted random entry from treasureArray in GetItemProcess and applies it in SetItem, which
 * drops the draw weight of any held equip to 1 until the matching _...SetLeave call restores it
 * from originalTreasurePercentage. Start must run first, because it resolves every reference that
 * the other methods call through.
 */
using System;
using UnityEngine;
[Serializable]
public class RocketControlScript : MonoBehaviour
{
	/// <summary>
	/// Prefabs picked by GameGlobal.curCharacterIdx; Start spawns one of them with the rotation of
	/// element 0, so element 0 must exist.
	/// </summary>
	public Transform[] charaArray;
	/// <summary>
	/// When not None, GetItemProcess overwrites the randomly picked slot with this item's name, so
	/// every treasure yields it; an ItemType with no case in that switch leaves the draw as it was.
	/// </summary>
	public ItemType forceItem;
	public CharaModelBase chara;
	public CharaSound sound;
	public CharaProperty property;
	public CharaExternal external;
	/// <summary>
	/// Draw groups whose percentage is a weight counted in list slots; the code indexes this array
	/// by (int)ItemType, so its order must follow the ItemType numbering.
	/// </summary>
	public TreasureGroup[] treasureArray;
	/// <summary>
	/// Flat draw list. Start sizes it to the sum of the starting weights, and each draw fills only
	/// its first listCount slots, so it is big enough as long as no weight rises above its starting
	/// value.
	/// </summary>
	public string[] treasureListArray;
	private ItemGageScript itemGage;
	/// <summary>
	/// Seconds since the current hit, compared with property.invincibleTime in DamageUpdate.
	/// </summary>
	private float localTime;
	/// <summary>
	/// Seconds into the current invincibility window; SetInvincible resets it and UpdateInvincible
	/// compares it with property.shieldInvincibleTime.
	/// </summary>
	private float shieldInvincibleTime;
	/// <summary>
	/// Seconds into the current super mode; UpdateSuperMod subtracts it from property.superModTime
	/// to get the time left.
	/// </summary>
	private float superModTime;
	private GameGuiScript gameGUI;
	public Transform starDust_ParticleSystem;
	private ParticleEmitter starDust_ParticleEmitter;
	public Transform normal_flamesParticle;
	private FlameEffectScript normal_flamesScript;
	public Transform max_flamesParticle;
	private FlameEffectScript max_flamesScript;
	private Animation charaAnim;
	private BonusScript bonusScript;
	private SpeedEffectScript speedEffectScript;
	private EmotionScript emotionScript;
	private TreasureScript treasureScript;
	private CreateObstacle createObstaclScript;
	/// <summary>
	/// True from AddSpeed until ReduceSpeed. It sets which way UpdateSpeed moves GameGlobal.speed,
	/// and it stops Update from swapping the booster animation for Up or idle.
	/// </summary>
	private bool bBooster;
	/// <summary>
	/// Number of Warning triggers overlapped at the moment: entering one adds 1 and leaving one
	/// subtracts 1.
	/// </summary>
	public int waningCount;
	private int bombRate;
	private int shieldRate;
	private int missileRate;
	private int heartRate;
	private int tempRateValue;
	private int isCount;
	private ItemScript bombScript;
	private ItemScript shieldScript;
	private ItemScript shieldMarkScript;
	private ItemScript missileScript;
	private ItemScript heartScript;
	private ItemScript tripleMissileScript;
	private ItemScript machineGunScript;
	private ItemScript laserScript;
	private ItemScript allCarrotScript;
	private ItemScript bigCandyScript;
	private ItemScript blackHoleScript;
	private LuckyChanceItemScript luckyChanceScript;
	private MultiplyItemScript multiply2Script;
	private MultiplyItemScript multiply3Script;
	private ItemScript vaccumScript;
	private MultiplyWeaponItemScript multiplyWeaponScript;
	private ItemScript superModScript;
	private ItemScript timeMachineScript;
	private ItemScript boosterChargeScript;
	private ItemScript hpDoubleScript;
	private ItemScript chargeDoubleScript;
	/// <summary>
	/// UpdateChargeDouble shows both lightning marks together; UpdateHpDouble and
	/// UpdateBoosterCharge each show one double mark.
	/// </summary>
	private ItemMarkMoveObject HPchargeDoubleMark;
	private ItemMarkMoveObject BoosterchargeDoubleMark;
	private ItemMarkMoveObject HPDoubleMark;
	private ItemMarkMoveObject BoosterDoubleMark;
	private BlackHoleScript blackHole;
	/// <summary>
	/// The spawned black hole. While it exists, another BlackHole pickup sends it ReNew instead of
	/// spawning a second one.
	/// </summary>
	private Transform dummyBlackHole;
	private CameraShake shakeScript;
	private MissileSpawnScript missileFireScript;
	/// <summary>
	/// Starting weight of each treasureArray group, taken in Start so that the _...SetLeave methods
	/// can restore a weight after SetItem pins it to 1.
	/// </summary>
	private int[] originalTreasurePercentage;
	/// <summary>
	/// Weapon held at the moment. Each weapon branch of SetItem sets it and _ProjectileSetLeave
	/// clears it; while it is set, that weapon's weight is pinned to 1 after every pickup.
	/// </summary>
	private ItemType projectileEquip = ItemType.None;
	/// <summary>
	/// These flags play the same role as projectileEquip for the shield, the multiply bonus and the
	/// black hole: while a flag is true, SetItem keeps the matching weight at 1.
	/// </summary>
	private bool shieldEquip;
	private bool multiplyEquip;
	private bool blackHoleEquip;
	/// <summary>
	/// Count of BoosterCharge, HpDouble and ChargeDouble pickups taken through SetItem(int); the
	/// delayed Update... placement methods read it to choose a layout of one, two or three slots.
	/// </summary>
	public int maintainItemCount;
	/// <summary>
	/// Next layout slot; each delayed Update... placement call moves it on by one.
	/// </summary>
	public int maintainItemIdx;
	/// <summary>
	/// Runs once before any Update. Each lookup below feeds the next, so the order matters: the
	/// model must be spawned before its children are found, and the animation before
	/// InitCharaAnimation uses it.
	/// </summary>
	public virtual void Start()
	{
		Messenger.instance.Listen("player", this);
		// Copies the weights before any pickup can lower them; SetItem and the _...SetLeave
		// methods rely on this copy.
		this.originalTreasurePercentage = new int[this.treasureArray.Length];
		int groupIdx = 0;
		while (groupIdx < this.treasureArray.Length)
		{
			this.originalTreasurePercentage[groupIdx] = this.treasureArray[groupIdx].percentage;
			groupIdx = checked(groupIdx + 1);
		}
		// Spawns the selected character at this object's x and y with z 0, then parents it so that
		// it moves with the rocket.
		Transform charaInstance = (Transform)UnityEngine.Object.Instantiate(this.charaArray[GameGlobal.curCharacterIdx], new Vector3(base.transform.position.x, base.transform.position.y, 0f), this.charaArray[0].rotation);
		charaInstance.parent = base.transform;
		// Finding the child by the clone's name works because the clone was just parented here.
		// The child names below are fixed, so a model missing any of them gets a null lookup and a
		// later call on it throws.
		this.chara.@object = base.transform.Find(charaInstance.name);
		Transform rootDummy = this.chara.@object.Find("RootDummy");
		this.chara.laser = rootDummy.Find("Laser");
		this.chara.rpg = rootDummy.Find("RPG");
		this.chara.machineGun = rootDummy.Find("MachineGun");
		this.chara.vaccum = rootDummy.Find("Vaccum");
		// The laser prop's shared material is the tint target for the damage, invincibility and
		// super-mode effects; a colour set on a shared material shows on every renderer that uses
		// it.
		this.chara.rabbitMaterial = this.chara.laser.renderer.sharedMaterial;
		Transform boosterDummy = rootDummy.Find("RabbitRootDummy").Find("Rabbit_Booster").Find("BoosterDummy");
		// These two assignments replace any Inspector values with the flame objects inside the
		// spawned model, so the flame scripts fetched below come from the model.
		this.max_flamesParticle = boosterDummy.Find("MaxBoosterPrefab");
		this.normal_flamesParticle = boosterDummy.Find("NormalBoosterPrefab");
		this.charaAnim = this.chara.@object.animation;
		// Starts from opaque white, because a tint written to a shared material stays on it until
		// something overwrites it.
		this.chara.rabbitMaterial.color = new Color(1f, 1f, 1f, 1f);
		// Puts the rocket at y 5.5 and x -20, off to the left; Update's intro glide carries it
		// from here to x -6.96 before control begins.
		Vector3 position = this.transform.position;
		position.y = 5.5f;
		this.transform.position = position;
		Vector3 position2 = this.transform.position;
		position2.x = -20f;
		this.transform.position = position2;
		// Each FindObjectOfType lookup needs that component somewhere in the scene; if one is
		// missing, later calls through it throw.
		this.gameGUI = (GameGuiScript)UnityEngine.Object.FindObjectOfType(typeof(GameGuiScript));
		this.normal_flamesScript = (FlameEffectScript)this.normal_flamesParticle.GetComponent("FlameEffectScript");
		this.max_flamesScript = (FlameEffectScript)this.max_flamesParticle.GetComponent("FlameEffectScript");
		this.normal_flamesScript.SetEnable(true);
		this.max_flamesScript.SetEnable(false);
		this.missileFireScript = (MissileSpawnScript)UnityEngine.Object.FindObjectOfType(typeof(MissileSpawnScript));
		this.starDust_ParticleEmitter = (ParticleEmitter)this.starDust_ParticleSystem.GetComponent("ParticleEmitter");
		// Begins at cruising speed; UpdateSpeed raises targetSpeed again whenever normalSpeed
		// grows past it.
		this.property.targetSpeed = this.property.normalSpeed;
		// This call needs charaAnim and the four props resolved first, because it hides the props
		// and calls UpdateAnim.
		this.InitCharaAnimation();
		this.speedEffectScript = (SpeedEffectScript)this.external.speedEffectObject.GetComponent("SpeedEffectScript");
		this.emotionScript = (EmotionScript)this.external.emotionObject.GetComponent("EmotionScript");
		this.bombScript = (ItemScript)this.external.bombObject.GetComponent("ItemScript");
		this.shieldScript = (ItemScript)this.external.shieldObject.GetComponent("ItemScript");
		this.shieldMarkScript = (ItemScript)this.external.shieldMarkObject.GetComponent("ItemScript");
		this.missileScript = (ItemScript)this.external.missileObject.GetComponent("ItemScript");
		this.tripleMissileScript = (ItemScript)this.external.tripleMissileMarkObject.GetComponent("ItemScript");
		this.machineGunScript = (ItemScript)this.external.machineGunMarkObject.GetComponent("ItemScript");
		this.laserScript = (ItemScript)this.external.laserMarkObject.GetComponent("ItemScript");
		this.allCarrotScript = (ItemScript)this.external.allCarrotMarkObject.GetComponent("ItemScript");
		this.bigCandyScript = (ItemScript)this.external.bigCandyMarkObject.GetComponent("ItemScript");
		this.blackHoleScript = (ItemScript)this.external.blackHoleMarkObject.GetComponent("ItemScript");
		this.luckyChanceScript = (LuckyChanceItemScript)this.external.luckyChanceMarkObject.GetComponent("LuckyChanceItemScript");
		this.multiply2Script = (MultiplyItemScript)this.external.multiply2MarkObject.GetComponent("MultiplyItemScript");
		this.multiply3Script = (MultiplyItemScript)this.external.multiply3MarkObject.GetComponent("MultiplyItemScript");
		this.vaccumScript = (ItemScript)this.external.vaccumMarkObject.GetComponent("ItemScript");
		this.multiplyWeaponScript = (MultiplyWeaponItemScript)this.external.multiplyWeaponMarkObject.GetComponent("MultiplyWeaponItemScript");
		this.HPchargeDoubleMark = (ItemMarkMoveObject)this.external.hpLightningMarkObject.GetComponent("ItemMarkMoveObject");
		this.BoosterchargeDoubleMark = (ItemMarkMoveObject)this.external.boosterLightningMarkObject.GetComponent("ItemMarkMoveObject");
		this.HPDoubleMark = (ItemMarkMoveObject)this.external.hpDoubleMarkObject.GetComponent("ItemMarkMoveObject");
		this.BoosterDoubleMark = (ItemMarkMoveObject)this.external.boosterDoubleMarkObject.GetComponent("ItemMarkMoveObject");
		this.heartScript = (ItemScript)this.external.heartObject.GetComponent("ItemScript");
		this.superModScript = (ItemScript)this.external.superModObject.GetComponent("ItemScript");
		this.timeMachineScript = (ItemScript)this.external.timeMachineObject.GetComponent("ItemScript");
		this.boosterChargeScript = (ItemScript)this.external.boosterChargeObject.GetComponent("ItemScript");
		this.hpDoubleScript = (ItemScript)this.external.hpDoubleObject.GetComponent("ItemScript");
		this.chargeDoubleScript = (ItemScript)this.external.chargeDoubleObject.GetComponent("ItemScript");
		this.blackHole = (BlackHoleScript)UnityEngine.Object.FindObjectOfType(typeof(BlackHoleScript));
		this.itemGage = (ItemGageScript)UnityEngine.Object.FindObjectOfType(typeof(ItemGageScript));
		this.shakeScript = (CameraShake)Camera.main.GetComponent("CameraShake");
		// The starting lifeCount becomes the HP ceiling that AddLife clamps to.
		GameGlobal.maxHPGage = this.property.lifeCount;
		GameGlobal.boosterGage = 0;
		// Adds up the starting weights to size treasureListArray: for example, weights 3, 1 and 2
		// give 6 slots.
		int listCount = 0;
		groupIdx = 0;
		while (groupIdx < this.treasureArray.Length)
		{
			int i = 0;
			while (i < this.treasureArray[groupIdx].percentage)
			{
				listCount = checked(listCount + 1);
				i = checked(i + 1);
			}
			groupIdx = checked(groupIdx + 1);
		}
		this.treasureListArray = new string[listCount];
		this.createObstaclScript = (CreateObstacle)UnityEngine.Object.FindObjectOfType(typeof(CreateObstacle));
	}
	public virtual Vector3 GetPos()
	{
		return this.transform.position;
	}
	public virtual void _ProjectileSetLeave()
	{
		// The treasureArray slots are indexed by ItemType values, so the Inspector order of
		// treasureArray must follow the ItemType numbering. This puts the projectile's draw weight
		// back to its starting value once the weapon ends.
		this.treasureArray[(int)this.projectileEquip].percentage = this.originalTreasurePercentage[(int)this.projectileEquip];
		// Clearing the equip stops SetItem from pinning this weight to 1 on later pickups.
		this.projectileEquip = ItemType.None;
	}
	/// <summary>
	/// Ends the black-hole equip and puts its weight back, so later treasures draw it at its
	/// starting chance again.
	/// </summary>
	public virtual void _BlackHoleSetLeave()
	{
		this.blackHoleEquip = false;
		this.treasureArray[(int)ItemType.BlackHole].percentage = this.originalTreasurePercentage[(int)ItemType.BlackHole];
	}
	/// <summary>
	/// Ends the multiply-bonus equip and restores its weight, like _BlackHoleSetLeave.
	/// </summary>
	public virtual void _MultiplySetLeave()
	{
		this.multiplyEquip = false;
		this.treasureArray[(int)ItemType.MultiBonus].percentage = this.originalTreasurePercentage[(int)ItemType.MultiBonus];
	}
	public virtual void _ShieldSetLeave()
	{
		this.shieldEquip = false;
		this.treasureArray[(int)ItemType.Shield].percentage = this.originalTreasurePercentage[(int)ItemType.Shield];
		// When the shield ends, a grace window of property.shieldInvincibleTime seconds begins,
		// during which HitChracter does nothing.
		this.SetInvincible();
	}
	/// <summary>
	/// Puts weapon poses on layer 1 above the default-layer idle and Up clips, Damage on 2 above
	/// them, and the speed clips on 3 and 4 on top; Unity plays higher layers over lower ones.
	/// </summary>
	public virtual void InitCharaAnimation()
	{
		this.chara.@object.animation.wrapMode = WrapMode.Loop;
		this.chara.@object.animation["Machine Gun"].layer = 1;
		this.chara.@object.animation["Missile"].layer = 1;
		this.chara.@object.animation["Laser"].layer = 1;
		this.chara.@object.animation["Damage"].layer = 2;
		this.chara.@object.animation["Speed Idle"].layer = 3;
		this.chara.@object.animation["Speed"].layer = 4;
		// Stops every clip and hides all four props, then settles into idle.
		this.chara.@object.animation.Stop();
		this.chara.laser.renderer.enabled = false;
		this.chara.rpg.renderer.enabled = false;
		this.chara.machineGun.renderer.enabled = false;
		this.chara.vaccum.renderer.enabled = false;
		this.UpdateAnim(CharaAnim.Idle1);
	}
	/// <summary>
	/// Turns a CharaAnim value into clip playback and prop visibility; a value with no case below
	/// leaves everything as it was.
	/// </summary>
	public virtual void UpdateAnim(CharaAnim anim)
	{
		switch (anim)
		{
		case CharaAnim.Idle1:
			// ClampForever holds the clip's last frame instead of looping or stopping.
			this.charaAnim["idle"].wrapMode = WrapMode.ClampForever;
			this.charaAnim.CrossFade("idle", 0.8f);
			break;
		case CharaAnim.Up:
			this.charaAnim["Up"].wrapMode = WrapMode.ClampForever;
			this.charaAnim.CrossFade("Up", 0.8f);
			break;
		case CharaAnim.Damage:
			this.charaAnim["Damage"].wrapMode = WrapMode.Once;
			this.charaAnim.CrossFade("Damage", 0.1f);
			break;
		case CharaAnim.SpeedUp:
			// Plays Speed once, then fades into the looping Speed Idle on its higher layer.
			this.charaAnim["Speed"].wrapMode = WrapMode.Once;
			this.charaAnim.CrossFade("Speed", 0.65f);
			this.charaAnim["Speed Idle"].wrapMode = WrapMode.Loop;
			this.charaAnim.CrossFade("Speed Idle", 1f);
			break;
		case CharaAnim.SpeedDown:
			// Only switches Speed Idle to play once, so the loop ends after its current pass
			// instead of being cut off.
			this.charaAnim["Speed Idle"].wrapMode = WrapMode.Once;
			break;
		case CharaAnim.MachineGun:
			// Each weapon case shows exactly one prop and hides the other three.
			this.chara.vaccum.renderer.enabled = false;
			this.chara.rpg.renderer.enabled = false;
			this.chara.laser.renderer.enabled = false;
			this.chara.machineGun.renderer.enabled = true;
			this.charaAnim["Machine Gun"].wrapMode = WrapMode.Loop;
			this.charaAnim.Play("Machine Gun");
			break;
		case CharaAnim.Missile:
			this.chara.vaccum.renderer.enabled = false;
			this.chara.rpg.renderer.enabled = true;
			this.chara.laser.renderer.enabled = false;
			this.chara.machineGun.renderer.enabled = false;
			this.charaAnim["Missile"].wrapMode = WrapMode.Once;
			// Stopping before playing restarts Missile from its first frame, even if it is still
			// running.
			this.charaAnim.Stop("Missile");
			this.charaAnim.Play("Missile");
			break;
		case CharaAnim.Laser:
			this.chara.vaccum.renderer.enabled = false;
			this.chara.rpg.renderer.enabled = false;
			this.chara.laser.renderer.enabled = true;
			this.chara.machineGun.renderer.enabled = false;
			this.charaAnim["Laser"].wrapMode = WrapMode.Loop;
			this.charaAnim.CrossFade("Laser", 1f);
			break;
		// The vacuum reuses the Laser clip, with the vacuum prop shown instead.
		case CharaAnim.Vaccum:
			this.chara.vaccum.renderer.enabled = true;
			this.chara.rpg.renderer.enabled = false;
			this.chara.laser.renderer.enabled = false;
			this.chara.machineGun.renderer.enabled = false;
			this.charaAnim["Laser"].wrapMode = WrapMode.Loop;
			this.charaAnim.CrossFade("Laser", 1f);
			break;
		}
	}
	/// <summary>
	/// weaponIdx follows the second argument that SetItem passes to SetGage and SetFire: 0 missile,
	/// 1 machine gun, 2 triple missile, 3 laser, 4 vacuum. Each case hides the prop and lets its
	/// clip finish one last pass; every case except the vacuum also spawns a dropped-prop prefab at
	/// the character. Any other value does nothing.
	/// </summary>
	public virtual void StopFire(int weaponIdx)
	{
		if (weaponIdx == 0)
		{
			this.chara.rpg.renderer.enabled = false;
			this.charaAnim["Missile"].wrapMode = WrapMode.Once;
			UnityEngine.Object.Instantiate(this.external.rpgDropPrefab, this.transform.position, Quaternion.identity);
		}
		else if (weaponIdx == 1)
		{
			this.chara.machineGun.renderer.enabled = false;
			this.charaAnim["Machine Gun"].wrapMode = WrapMode.Once;
			UnityEngine.Object.Instantiate(this.external.machineGunDropPrefab, this.transform.position, Quaternion.identity);
		}
		else if (weaponIdx == 2)
		{
			// The triple missile uses the same launcher prop and drop prefab as the single
			// missile.
			this.chara.rpg.renderer.enabled = false;
			this.charaAnim["Missile"].wrapMode = WrapMode.Once;
			UnityEngine.Object.Instantiate(this.external.rpgDropPrefab, this.transform.position, Quaternion.identity);
		}
		else if (weaponIdx == 3)
		{
			this.chara.laser.renderer.enabled = false;
			this.charaAnim["Laser"].wrapMode = WrapMode.Once;
			UnityEngine.Object.Instantiate(this.external.laserDropPrefab, this.transform.position, Quaternion.identity);
		}
		else if (weaponIdx == 4)
		{
			this.chara.vaccum.renderer.enabled = false;
			this.charaAnim["Laser"].wrapMode = WrapMode.Once;
		}
	}
	/// <summary>
	/// Does nothing during the intro glide.
	/// </summary>
	public virtual void UpdateSpeed()
	{
		if (!this.property.canControl)
		{
			return;
		}
		// normalSpeed grows by addSpeedStep each second, up to a hard cap of 14.
		this.property.normalSpeed += Time.deltaTime * this.property.addSpeedStep;
		if (!(this.property.normalSpeed < 14f))
		{
			this.property.normalSpeed = 14f;
		}
		// targetSpeed is never left below normalSpeed, so a boost target only falls when
		// ReduceSpeed resets it.
		if (!(this.property.normalSpeed <= this.property.targetSpeed))
		{
			this.property.targetSpeed = this.property.normalSpeed;
		}
		// Moves GameGlobal.speed toward targetSpeed: up at 10 per second while boosting, down at
		// 20 per second otherwise. Each clamp checks only one side, so a speed on the wrong side
		// jumps to the target in one frame. Example: target 10, speed 4, no boost; 4 minus a
		// little is below 10, so the speed is set to 10.
		if (this.bBooster)
		{
			GameGlobal.speed += Time.deltaTime * 10f;
			if (!(GameGlobal.speed <= this.property.targetSpeed))
			{
				GameGlobal.speed = this.property.targetSpeed;
			}
		}
		else
		{
			GameGlobal.speed -= Time.deltaTime * 20f;
			if (!(GameGlobal.speed >= this.property.targetSpeed))
			{
				GameGlobal.speed = this.property.targetSpeed;
			}
		}
		// Max flames show only while the speed is above 30% of maxSpeed and the target differs
		// from normalSpeed, which happens during a boost; ReduceSpeed switches back to the normal
		// flames.
		if (GameGlobal.speed > this.property.maxSpeed * 0.3f && this.property.targetSpeed != this.property.normalSpeed)
		{
			this.normal_flamesScript.SetEnable(false);
			this.max_flamesScript.SetEnable(true);
		}
		// Above half of maxSpeed the star dust and speed effect run. The emitter is tested first
		// because it may be absent.
		if (GameGlobal.speed > this.property.maxSpeed * 0.5f)
		{
			if (this.starDust_ParticleEmitter)
			{
				this.starDust_ParticleEmitter.emit = true;
			}
			this.speedEffectScript.SetEnable(true);
		}
		else
		{
			if (this.starDust_ParticleEmitter)
			{
				this.starDust_ParticleEmitter.emit = false;
			}
			this.speedEffectScript.SetEnable(false);
		}
	}
	/// <summary>
	/// Adds val and clamps to GameGlobal.maxHPGage: with life 90 and a ceiling of 100, adding 30
	/// ends at 100. There is no lower clamp.
	/// </summary>
	public virtual void AddLife(float val)
	{
		this.property.lifeCount = this.property.lifeCount + val;
		if (!(this.property.lifeCount <= GameGlobal.maxHPGage))
		{
			this.property.lifeCount = GameGlobal.maxHPGage;
		}
	}
	/// <summary>
	/// Starts a boost. Raising targetSpeed to maxSpeed makes UpdateSpeed accelerate; weapon fire
	/// stops through missileFireScript, the item gage hides, and the speed-up clip and sound play.
	/// </summary>
	public virtual void AddSpeed()
	{
		this.property.targetSpeed = this.property.maxSpeed;
		this.missileFireScript.StopFireWhenBooster();
		this.itemGage.SetEnable(false);
		this.UpdateAnim(CharaAnim.SpeedUp);
		this.bBooster = true;
		this.audio.PlayOneShot(this.sound.wowSound);
	}
	public virtual bool GetBoosterState()
	{
		return this.bBooster;
	}
	/// <summary>
	/// Ends a boost: the target falls back to normalSpeed, and UpdateSpeed slows down at 20 per
	/// second.
	/// </summary>
	public virtual void ReduceSpeed()
	{
		this.property.targetSpeed = this.property.normalSpeed;
		this.normal_flamesScript.SetEnable(true);
		this.max_flamesScript.SetEnable(false);
		this.UpdateAnim(CharaAnim.SpeedDown);
		this.bBooster = false;
	}
	/// <summary>
	/// Each frame runs the speed update, then the timed effects, then the height clamp, the intro
	/// glide and input-driven animation. All three timed effects write rabbitMaterial.color, so
	/// when several are active the last one this frame, super mode, decides the tint.
	/// </summary>
	public virtual void Update()
	{
		this.UpdateSpeed();
		if (this.property.damaged)
		{
			this.DamageUpdate();
		}
		if (this.property.invincible)
		{
			this.UpdateInvincible();
		}
		if (this.property.superMod)
		{
			this.UpdateSuperMod();
		}
		// Keeps y within -5.18 to 7.17. Zeroing the vertical velocity at an edge stops leftover
		// motion from carrying it straight back past the limit.
		if (this.transform.position.y < -5.18f)
		{
			Vector3 velocity = this.rigidbody.velocity;
			velocity.y = 0f;
			this.rigidbody.velocity = velocity;
			Vector3 position = this.transform.position;
			position.y = -5.18f;
			this.transform.position = position;
		}
		else if (this.transform.position.y > 7.17f)
		{
			Vector3 velocity2 = this.rigidbody.velocity;
			velocity2.y = 0f;
			this.rigidbody.velocity = velocity2;
			Vector3 position2 = this.transform.position;
			position2.y = 7.17f;
			this.transform.position = position2;
		}
		// Intro glide: moves right at 4 units a second at a fixed height of 5.5 until x passes
		// -6.96. From x -20 that is 13.04 units, about 3.3 s. SetGameStart sets canControl, so the
		// glide ends on that frame.
		if (!this.property.canControl)
		{
			Vector3 position3 = this.transform.position;
			position3.x += Time.deltaTime * 4f;
			this.transform.position = position3;
			Vector3 position4 = this.transform.position;
			position4.y = 5.5f;
			this.transform.position = position4;
			if (!(this.transform.position.x <= -6.96f))
			{
				Vector3 position5 = this.transform.position;
				position5.x = -6.96f;
				this.transform.position = position5;
				this.SetGameStart();
			}
		}
		// Only the animation and flame acceleration change here; FixedUpdate applies the matching
		// force for the same three inputs. While boosting, the animation is left alone.
		if (this.property.canControl)
		{
			if (Input.GetButton("Fire1") || Input.GetKey("space") || Input.GetKey("z"))
			{
				if (!this.bBooster)
				{
					this.UpdateAnim(CharaAnim.Up);
					this.normal_flamesScript.SetAccel(true);
				}
			}
			else if (!this.bBooster)
			{
				this.UpdateAnim(CharaAnim.Idle1);
				this.normal_flamesScript.SetAccel(false);
			}
		}
	}
	/// <summary>
	/// Holding input pushes up by up_power and releasing it pushes down by down_power, each scaled
	/// by the step time (Time.deltaTime gives the fixed step inside FixedUpdate). Vertical speed is
	/// then clamped at maxUpSpeed going up and maxDownSpeed going down, so maxDownSpeed is meant to
	/// be a negative value.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (this.property.canControl)
		{
			if (Input.GetButton("Fire1") || Input.GetKey("space") || Input.GetKey("z"))
			{
				this.rigidbody.AddForce(Vector3.up * Time.deltaTime * this.property.up_power);
				if (!(this.rigidbody.velocity.y <= this.property.maxUpSpeed))
				{
					Vector3 velocity = this.rigidbody.velocity;
					velocity.y = this.property.maxUpSpeed;
					this.rigidbody.velocity = velocity;
				}
			}
			else
			{
				this.rigidbody.AddForce(-Vector3.up * Time.deltaTime * this.property.down_power);
				if (!(this.rigidbody.velocity.y >= this.property.maxDownSpeed))
				{
					Vector3 velocity2 = this.rigidbody.velocity;
					velocity2.y = this.property.maxDownSpeed;
					this.rigidbody.velocity = velocity2;
				}
			}
		}
	}
	/// <summary>
	/// Counts the time since the hit. Once it passes property.invincibleTime, damaged is cleared
	/// and the tint goes back to white.
	/// </summary>
	public virtual void DamageUpdate()
	{
		this.localTime += Time.deltaTime;
		if (!(this.property.invincibleTime >= this.localTime))
		{
			this.localTime = 0f;
			this.property.damaged = false;
			this.chara.rabbitMaterial.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			// Green and blue follow a sawtooth of period 0.25 s (level time times 4, modulo 1), so
			// the tint sweeps from red to white four times a second.
			this.chara.rabbitMaterial.color = new Color(1f, Mathf.Abs(Time.timeSinceLevelLoad * 4f) % 1f, Mathf.Abs(Time.timeSinceLevelLoad * 4f) % 1f, 1f);
		}
	}
	/// <summary>
	/// Same timing pattern as DamageUpdate, but it flashes alpha instead of colour, over
	/// property.shieldInvincibleTime seconds.
	/// </summary>
	public virtual void UpdateInvincible()
	{
		this.shieldInvincibleTime += Time.deltaTime;
		if (!(this.property.shieldInvincibleTime >= this.shieldInvincibleTime))
		{
			this.shieldInvincibleTime = 0f;
			this.property.invincible = false;
			this.chara.rabbitMaterial.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			this.chara.rabbitMaterial.color = new Color(1f, 1f, 1f, Mathf.Abs(Time.timeSinceLevelLoad * 4f) % 1f);
		}
	}
	/// <summary>
	/// Pulses alpha as the absolute sine of level time, never below 0.3; the pulse rate goes from 5
	/// to 15 in the last 5 seconds.
	/// </summary>
	public virtual void UpdateSuperMod()
	{
		this.superModTime += Time.deltaTime;
		if (!(this.property.superModTime >= this.superModTime))
		{
			this.superModTime = 0f;
			this.property.superMod = false;
			this.chara.rabbitMaterial.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			float alpha = 0f;
			// Time left is property.superModTime minus elapsed time: with 20 s and 16 elapsed, 4
			// is left, so the fast pulse is used.
			if (!(this.property.superModTime - this.superModTime <= 5f))
			{
				alpha = Mathf.Max(0.3f, Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 5f)));
			}
			else
			{
				alpha = Mathf.Max(0.3f, Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 15f)));
			}
			this.chara.rabbitMaterial.color = new Color(1f, 1f, 1f, alpha);
		}
	}
	/// <summary>
	/// Restarting the timer at 0 means a second pickup during super mode gives a fresh full window
	/// instead of adding time.
	/// </summary>
	public virtual void SetSuperMod()
	{
		this.property.superMod = true;
		this.superModTime = 0f;
	}
	/// <summary>
	/// Like SetSuperMod, a repeat call restarts the window from 0 instead of extending it.
	/// </summary>
	public virtual void SetInvincible()
	{
		this.property.invincible = true;
		this.shieldInvincibleTime = 0f;
	}
	public virtual void SetTimeMachine()
	{
		this.createObstaclScript.ResetLevel();
	}
	/// <summary>
	/// Used by the ChargeDouble case of SetItem(int).
	/// </summary>
	public virtual void SetChargeDouble()
	{
		this.gameGUI.gageChargeValue = 1.5f;
	}
	/// <summary>
	/// Ends the intro: from here UpdateSpeed, FixedUpdate and the input handling in Update take
	/// effect.
	/// </summary>
	public virtual void SetGameStart()
	{
		this.property.canControl = true;
		this.external.goText.SendMessage("Set");
		this.audio.PlayOneShot(this.sound.gameStartSound);
	}
	/// <summary>
	/// Unparents both flame effects first, so destroying this object does not take them with it. It
	/// then spawns the explosion and removes the rocket; Destroy takes effect at frame end, so the
	/// caller can still use this object for the rest of the call.
	/// </summary>
	public virtual void DestroyRocket()
	{
		this.normal_flamesParticle.transform.parent = null;
		this.normal_flamesScript.SetDestroy();
		this.max_flamesParticle.transform.parent = null;
		this.max_flamesScript.SetDestroy();
		UnityEngine.Object.Instantiate(this.external.explosionPrefab, this.transform.position, Quaternion.identity);
		UnityEngine.Object.Destroy(this.gameObject);
	}
	/// <summary>
	/// Sorts contacts by the other collider's tag. Each check is a separate if, so the tag alone
	/// decides which branch runs.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "BonusItem" || other.tag == "BonusItem_Carrot")
		{
			if (other.tag == "BonusItem_Carrot")
			{
				this.gameGUI.getCarrotCount = checked(this.gameGUI.getCarrotCount + 1);
			}
			// Combo pitch: a broken combo restarts at pitch 1, and each pickup below combo 19
			// raises it by 0.05 up to 2 (1.05, 1.10, and so on, reaching 2 after 20 steps). From
			// combo 19 on, the all-items sound plays at pitch 1 instead.
			if (!this.gameGUI.comboEnable)
			{
				this.audio.pitch = 1f;
			}
			if (this.gameGUI.comboCount < 19)
			{
				this.audio.pitch += 0.05f;
				if (!(this.audio.pitch <= 2f))
				{
					this.audio.pitch = 2f;
				}
				this.audio.PlayOneShot(this.sound.itemGetSound);
			}
			else
			{
				this.audio.pitch = 1f;
				this.audio.PlayOneShot(this.sound.itemGetAll);
			}
			// Both pickup effects are skipped unless the normal effect is assigned.
			if (this.external.itemGetEffect_Normal)
			{
				if (this.gameGUI.comboCount < 19)
				{
					UnityEngine.Object.Instantiate(this.external.itemGetEffect_Normal, other.transform.position, Quaternion.identity);
				}
				else
				{
					UnityEngine.Object.Instantiate(this.external.itemGetEffect_20Combo, other.transform.position, Quaternion.identity);
				}
			}
			this.gameGUI.GetItem();
			other.transform.SendMessage("SetEnable", false);
			// Score is scorePerItem times scoreMultiply, cut to an int: 10 times a ×2 bonus gives
			// 20.
			this.gameGUI.BonusScoreEnable(this.transform.position, checked((int)(GameGlobal.scorePerItem * GameGlobal.scoreMultiply)));
			this.UpdateAnim(CharaAnim.Eat);
		}
		// A treasure runs the weighted draw at the treasure's position.
		if (other.gameObject.tag == "Item")
		{
			UnityEngine.Object.Instantiate(this.external.treasureGetEffect, other.transform.position, Quaternion.identity);
			this.GetItemProcess(other.transform.position);
			other.transform.SendMessage("SetEnable", false);
			this.SetEmotion(7);
		}
		if (other.gameObject.tag == "BigCandy")
		{
			UnityEngine.Object.Instantiate(this.external.bigCandyGetEffect, other.transform.position, Quaternion.identity);
			this.gameGUI.GetBigCandy();
			// Big candy scores scorePerItem times scoreMultiply times scoreMultiplyWithBigCandy.
			this.gameGUI.BonusScoreEnable(this.transform.position, checked((int)(GameGlobal.scorePerItem * GameGlobal.scoreMultiply * GameGlobal.scoreMultiplyWithBigCandy)));
			this.SetEmotion(7);
			this.audio.pitch = 1f;
			this.audio.PlayOneShot(this.sound.BigCandyTouch);
			other.transform.SendMessage("SetEnable", false);
		}
		if (other.gameObject.tag == "Obstacle")
		{
			this.HitChracter(other, false);
		}
		// Reacts only when two or more warnings overlap at once and the character is outside its
		// damage window.
		if (other.gameObject.tag == "Warning")
		{
			this.waningCount = checked(this.waningCount + 1);
			if (this.waningCount > 1 && !this.property.damaged)
			{
				this.SetEmotion(6);
				this.audio.pitch = 1f;
				this.audio.PlayOneShot(this.sound.wowSound);
			}
		}
	}
	/// <summary>
	/// A wall hurts on every physics step of contact, not only on entry, so resting against a wall
	/// takes another hit each time the damage window ends.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Wall")
		{
			this.HitChracter(other, true);
		}
	}
	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Warning")
		{
			this.waningCount = checked(this.waningCount - 1);
		}
	}
	/// <summary>
	/// Ignored while damaged, invincible or in super mode; this gate turns steady wall contact into
	/// spaced-out hits.
	/// </summary>
	public virtual void HitChracter(Collider other, bool bWall)
	{
		if (!this.property.damaged && !this.property.invincible && !this.property.superMod)
		{
			this.UpdateAnim(CharaAnim.Damage);
			// Nudges the character 0.2 units vertically away from the collider: an obstacle above
			// gives a positive pushDir.y, so y drops.
			Vector3 pushDir = other.transform.position - this.transform.position;
			pushDir = Vector3.Normalize(pushDir);
			pushDir *= 0.2f;
			this.shakeScript.SetShake();
			UnityEngine.Object.Instantiate(this.external.damageSparkPrefab, this.transform.position, Quaternion.identity);
			Vector3 position = this.transform.position;
			position.y -= pushDir.y;
			this.transform.position = position;
			this.gameGUI.GetDamage();
			// The damage amount is picked by the collider's tag; bWall is not read.
			if (other.gameObject.tag == "Wall")
			{
				this.property.lifeCount = this.property.lifeCount - this.property.damageValue_Wall;
			}
			else
			{
				this.property.lifeCount = this.property.lifeCount - this.property.damageValue_Obstacle;
			}
			// At zero or less life the rocket is destroyed and game over begins, telling the
			// game-over object whether a high score was set; otherwise the damage window starts.
			if (!(this.property.lifeCount > 0))
			{
				this.DestroyRocket();
				if (this.gameGUI.bHighScore)
				{
					this.external.gameOverObject.SendMessage("StartEffect", true);
				}
				else
				{
					this.external.gameOverObject.SendMessage("StartEffect", false);
				}
				this.gameGUI.SetGameOver();
			}
			else
			{
				this.property.damaged = true;
			}
			this.audio.Stop();
			this.audio.pitch = 1f;
			// The sound depends on the life left: 50 or more plays the weak sound, above 0 and
			// below 50 the medium one.
			if (!(this.property.lifeCount < 50))
			{
				this.SetEmotion(2);
				this.audio.PlayOneShot(this.sound.damageSound_Weak, 3f);
			}
			else if (!(this.property.lifeCount <= 0))
			{
				this.SetEmotion(4);
				this.audio.PlayOneShot(this.sound.damageSound_Medium, 3f);
			}
			else
			{
				// PlayClipAtPoint plays from its own temporary object, so the fatal-hit sound is
				// not cut off along with this destroyed one.
				AudioSource.PlayClipAtPoint(this.sound.damageSound_Strong, new Vector3(0f, 0f, 0f), 3f);
			}
		}
	}
	/// <summary>
	/// Passes 0 to 8 straight to emotionScript and maps any other index to 0. This class uses 2 and
	/// 4 on damage, 6 on warnings and 7 on pickups.
	/// </summary>
	public virtual void SetEmotion(int idx)
	{
		switch (idx)
		{
		case 0:
			this.emotionScript.SetEmotion(0);
			break;
		case 1:
			this.emotionScript.SetEmotion(1);
			break;
		case 2:
			this.emotionScript.SetEmotion(2);
			break;
		case 3:
			this.emotionScript.SetEmotion(3);
			break;
		case 4:
			this.emotionScript.SetEmotion(4);
			break;
		case 5:
			this.emotionScript.SetEmotion(5);
			break;
		case 6:
			this.emotionScript.SetEmotion(6);
			break;
		case 7:
			this.emotionScript.SetEmotion(7);
			break;
		case 8:
			this.emotionScript.SetEmotion(8);
			break;
		default:
			this.emotionScript.SetEmotion(0);
			break;
		}
	}
	/// <summary>
	/// Rebuilds the flat list from the current weights on every draw, so a weight lowered by
	/// SetItem counts at once. It then picks an index below listCount (the integer Random.Range
	/// excludes its upper bound). Example: weights 3, 1, 2 give A, A, A, B, C, C, which is a 3 in 6
	/// chance of A. At least one weight must be positive, or the pick reads an empty list.
	/// </summary>
	public virtual void GetItemProcess(Vector3 pos)
	{
		int groupIdx = 0;
		int countIdx = 0;
		int listCount = 0;
		while (groupIdx < this.treasureArray.Length)
		{
			countIdx = 0;
			while (countIdx < this.treasureArray[groupIdx].percentage)
			{
				this.treasureListArray[listCount] = this.treasureArray[groupIdx].name;
				listCount = checked(listCount + 1);
				countIdx = checked(countIdx + 1);
			}
			groupIdx = checked(groupIdx + 1);
		}
		int pick = UnityEngine.Random.Range(0, listCount);
		// The forced name overwrites only the chosen slot, and the list is rebuilt on the next
		// draw, so forcing leaves nothing behind.
		if (this.forceItem != ItemType.None)
		{
			switch (this.forceItem)
			{
			case ItemType.Laser:
				this.treasureListArray[pick] = "Laser";
				break;
			case ItemType.MultiBonus:
				this.treasureListArray[pick] = "Multiply";
				break;
			case ItemType.Shield:
				this.treasureListArray[pick] = "Shield";
				break;
			case ItemType.Vaccum:
				this.treasureListArray[pick] = "Vaccum";
				break;
			case ItemType.Missile_2X:
				this.treasureListArray[pick] = "Missile_2X";
				break;
			case ItemType.TripleMissile_2X:
				this.treasureListArray[pick] = "TripleMissile_2X";
				break;
			case ItemType.MachineGun_2X:
				this.treasureListArray[pick] = "MachineGun_2X";
				break;
			case ItemType.Laser_2X:
				this.treasureListArray[pick] = "Laser_2X";
				break;
			case ItemType.Vaccum_2X:
				this.treasureListArray[pick] = "Vaccum_2X";
				break;
			case ItemType.Missile:
				this.treasureListArray[pick] = "Missile";
				break;
			case ItemType.BigCandy:
				this.treasureListArray[pick] = "BigCandy";
				break;
			case ItemType.Bomb:
				this.treasureListArray[pick] = "Bomb";
				break;
			case ItemType.Life:
				this.treasureListArray[pick] = "Life";
				break;
			case ItemType.LuckyChance:
				this.treasureListArray[pick] = "LuckyChance";
				break;
			case ItemType.TripleMissile:
				this.treasureListArray[pick] = "TripleMissile";
				break;
			case ItemType.MachineGun:
				this.treasureListArray[pick] = "MachineGun";
				break;
			case ItemType.BlackHole:
				this.treasureListArray[pick] = "BlackHole";
				break;
			case ItemType.AllCarrot:
				this.treasureListArray[pick] = "AllCarrot";
				break;
			}
		}
		// SetItem reads the item back by index, so the names in treasureArray must match the
		// strings SetItem compares against.
		this.SetItem(pick, pos);
	}
	/// <summary>
	/// Applies the drawn item by name. The weapon branches share one shape: SetGage and SetFire get
	/// the same duration and weapon index, the mark appears at pos, projectileEquip is set, and the
	/// multiply-weapon mark is hidden for plain weapons or shown for the _2X ones with the same
	/// duration. Durations: laser 7, missiles and machine gun 12, vacuum 15; for _2X, missiles and
	/// machine gun 24, laser 15, vacuum 30.
	/// </summary>
	public virtual void SetItem(int idx, Vector3 pos)
	{
		string itemName = this.treasureListArray[idx];
		if (itemName == "Missile")
		{
			this.itemGage.SetGage(12f, 0);
			this.missileScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 0);
			this.missileScript.SetPosition(pos);
			this.projectileEquip = ItemType.Missile;
			this.multiplyWeaponScript.SetDisable();
		}
		else if (itemName == "BigCandy")
		{
			this.gameGUI.RespawnBigCandy();
			this.bigCandyScript.itemEnable = true;
			this.bigCandyScript.SetPosition(pos);
		}
		else if (itemName == "Bomb")
		{
			// Only obstacles whose bEnable is set explode; FindObjectsOfType returns active
			// objects only.
			this.shakeScript.SetShake();
			this.bombScript.itemEnable = true;
			this.bombScript.SetPosition(pos);
			ObstacleScript[] obstacles = (ObstacleScript[])UnityEngine.Object.FindObjectsOfType(typeof(ObstacleScript));
			for (int i = 0; i < obstacles.Length; i = checked(i + 1))
			{
				if (obstacles[i].bEnable)
				{
					obstacles[i].ExplosionObstacle();
				}
			}
		}
		else if (itemName == "Life")
		{
			// Life restores 30, capped at the ceiling by AddLife.
			this.AddLife(30f);
			this.heartScript.itemEnable = true;
			this.heartScript.SetPosition(pos);
		}
		else if (itemName == "LuckyChance")
		{
			this.luckyChanceScript.itemEnable = true;
			this.luckyChanceScript.SetPosition(pos);
		}
		else if (itemName == "TripleMissile")
		{
			this.itemGage.SetGage(12f, 2);
			this.tripleMissileScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 2);
			this.tripleMissileScript.SetPosition(pos);
			this.projectileEquip = ItemType.TripleMissile;
			this.multiplyWeaponScript.SetDisable();
		}
		else if (itemName == "MachineGun")
		{
			this.itemGage.SetGage(12f, 1);
			this.machineGunScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 1);
			this.machineGunScript.SetPosition(pos);
			this.projectileEquip = ItemType.MachineGun;
			this.UpdateAnim(CharaAnim.MachineGun);
			this.multiplyWeaponScript.SetDisable();
		}
		else if (itemName == "Laser")
		{
			this.itemGage.SetGage(7f, 3);
			this.laserScript.itemEnable = true;
			this.missileFireScript.SetFire(7f, 3);
			this.laserScript.SetPosition(pos);
			this.projectileEquip = ItemType.Laser;
			this.UpdateAnim(CharaAnim.Laser);
			this.multiplyWeaponScript.SetDisable();
		}
		else if (itemName == "Multiply")
		{
			this.multiplyEquip = true;
			// Random.Range(1, 10) returns 1 to 9, so 8 or 9 (2 chances in 9) gives ×3 and the rest
			// give ×2; the other multiplier's mark is hidden.
			if (UnityEngine.Random.Range(1, 10) > 7)
			{
				GameGlobal.scoreMultiply = 3f;
				this.multiply2Script.SetDisable();
				this.multiply3Script.itemEnable = true;
				this.multiply3Script.SetPosition(pos);
			}
			else
			{
				GameGlobal.scoreMultiply = 2f;
				this.multiply3Script.SetDisable();
				this.multiply2Script.itemEnable = true;
				this.multiply2Script.SetPosition(pos);
			}
		}
		else if (itemName == "Shield")
		{
			this.shieldScript.itemEnable = true;
			this.shieldMarkScript.itemEnable = true;
			this.shieldMarkScript.SetPosition(pos);
			this.shieldEquip = true;
		}
		else if (itemName == "BlackHole")
		{
			// An existing black hole is renewed instead of spawning another; the mark and equip
			// flag are set only when a new one spawns.
			if (this.dummyBlackHole)
			{
				this.dummyBlackHole.SendMessage("ReNew");
			}
			else
			{
				// Spawns at x 5.79 and z -1 with a random height between the two given bounds.
				this.dummyBlackHole = (Transform)UnityEngine.Object.Instantiate(this.external.blackHolePrefab, new Vector3(5.793475f, UnityEngine.Random.Range(5.8f, -4.3f), -1f), Quaternion.Euler(90f, 180f, 0f));
				this.blackHoleScript.itemEnable = true;
				this.blackHoleScript.SetPosition(pos);
				this.blackHoleEquip = true;
			}
		}
		else if (itemName == "AllCarrot")
		{
			this.shakeScript.SetShake();
			this.gameGUI.ChangeObstacleToCarrot();
			this.allCarrotScript.itemEnable = true;
			this.allCarrotScript.SetPosition(pos);
		}
		else if (itemName == "Vaccum")
		{
			this.itemGage.SetGage(15f, 4);
			this.vaccumScript.itemEnable = true;
			this.missileFireScript.SetFire(15f, 4);
			this.vaccumScript.SetPosition(pos);
			this.projectileEquip = ItemType.Vaccum;
			this.UpdateAnim(CharaAnim.Vaccum);
			this.multiplyWeaponScript.SetDisable();
		}
		else if (itemName == "Missile_2X")
		{
			this.itemGage.SetGage(24f, 0);
			this.missileScript.itemEnable = true;
			this.missileFireScript.SetFire(24f, 0);
			this.missileScript.SetPosition(pos);
			this.projectileEquip = ItemType.Missile_2X;
			this.multiplyWeaponScript.SetEnable(24f, pos);
		}
		else if (itemName == "TripleMissile_2X")
		{
			this.itemGage.SetGage(24f, 2);
			this.tripleMissileScript.itemEnable = true;
			this.missileFireScript.SetFire(24f, 2);
			this.tripleMissileScript.SetPosition(pos);
			this.projectileEquip = ItemType.TripleMissile_2X;
			this.multiplyWeaponScript.SetEnable(24f, pos);
		}
		else if (itemName == "MachineGun_2X")
		{
			this.itemGage.SetGage(24f, 1);
			this.machineGunScript.itemEnable = true;
			this.missileFireScript.SetFire(24f, 1);
			this.machineGunScript.SetPosition(pos);
			this.projectileEquip = ItemType.MachineGun_2X;
			this.UpdateAnim(CharaAnim.MachineGun);
			this.multiplyWeaponScript.SetEnable(24f, pos);
		}
		else if (itemName == "Laser_2X")
		{
			this.itemGage.SetGage(15f, 3);
			this.laserScript.itemEnable = true;
			this.missileFireScript.SetFire(15f, 3);
			this.laserScript.SetPosition(pos);
			this.projectileEquip = ItemType.Laser_2X;
			this.UpdateAnim(CharaAnim.Laser);
			this.multiplyWeaponScript.SetEnable(15f, pos);
		}
		else if (itemName == "Vaccum_2X")
		{
			this.itemGage.SetGage(30f, 4);
			this.vaccumScript.itemEnable = true;
			this.missileFireScript.SetFire(30f, 4);
			this.vaccumScript.SetPosition(pos);
			this.projectileEquip = ItemType.Vaccum_2X;
			this.UpdateAnim(CharaAnim.Vaccum);
			this.multiplyWeaponScript.SetEnable(30f, pos);
		}
		else
		{
			this.itemGage.SetGage(12f, 0);
			this.missileScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 0);
			this.missileScript.SetPosition(pos);
			this.projectileEquip = ItemType.Missile;
			this.multiplyWeaponScript.SetDisable();
		}
		// Pins each held equip's weight to 1, so it is rarely drawn again while held: a weight of
		// 10 in a total of 30 becomes 1 in 21. projectileEquip keeps its value across non-weapon
		// pickups, so its pin is reapplied each time.
		if (this.projectileEquip != ItemType.None)
		{
			this.treasureArray[(int)this.projectileEquip].percentage = 1;
		}
		if (this.shieldEquip)
		{
			this.treasureArray[(int)ItemType.Shield].percentage = 1;
		}
		if (this.multiplyEquip)
		{
			this.treasureArray[(int)ItemType.MultiBonus].percentage = 1;
		}
		if (this.blackHoleEquip)
		{
			this.treasureArray[(int)ItemType.BlackHole].percentage = 1;
		}
	}
	/// <summary>
	/// This is an index-based entry point, numbered as ItemType. Cases 0 to 17 mirror the name
	/// branches of SetItem(int, Vector3), placing the mark at the character, and cases 18 to 22
	/// exist only here.
	/// </summary>
	public virtual void SetItem(int idx)
	{
		switch (idx)
		{
		case (int)ItemType.Missile:
			this.itemGage.SetGage(12f, 0);
			this.missileScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 0);
			this.missileScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Missile;
			this.multiplyWeaponScript.SetDisable();
			break;
		case (int)ItemType.BigCandy:
			this.gameGUI.RespawnBigCandy();
			this.bigCandyScript.itemEnable = true;
			this.bigCandyScript.SetPosition(this.transform.position);
			break;
		case (int)ItemType.Bomb:
			this.shakeScript.SetShake();
			this.bombScript.itemEnable = true;
			this.bombScript.SetPosition(this.transform.position);
			ObstacleScript[] obstacles = (ObstacleScript[])UnityEngine.Object.FindObjectsOfType(typeof(ObstacleScript));
			for (int i = 0; i < obstacles.Length; i = checked(i + 1))
			{
				if (obstacles[i].bEnable)
				{
					obstacles[i].ExplosionObstacle();
				}
			}
			break;
		case (int)ItemType.Life:
			this.AddLife(30f);
			this.heartScript.itemEnable = true;
			this.heartScript.SetPosition(this.transform.position);
			break;
		case (int)ItemType.LuckyChance:
			this.luckyChanceScript.itemEnable = true;
			this.luckyChanceScript.SetPosition(this.transform.position);
			break;
		case (int)ItemType.TripleMissile:
			this.itemGage.SetGage(12f, 2);
			this.tripleMissileScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 2);
			this.tripleMissileScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.TripleMissile;
			this.multiplyWeaponScript.SetDisable();
			break;
		case (int)ItemType.MachineGun:
			this.itemGage.SetGage(12f, 1);
			this.machineGunScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 1);
			this.machineGunScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.MachineGun;
			this.UpdateAnim(CharaAnim.MachineGun);
			this.multiplyWeaponScript.SetDisable();
			break;
		case (int)ItemType.Laser:
			this.itemGage.SetGage(7f, 3);
			this.laserScript.itemEnable = true;
			this.missileFireScript.SetFire(7f, 3);
			this.laserScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Laser;
			this.UpdateAnim(CharaAnim.Laser);
			this.multiplyWeaponScript.SetDisable();
			break;
		case (int)ItemType.MultiBonus:
			this.multiplyEquip = true;
			if (UnityEngine.Random.Range(1, 10) > 7)
			{
				GameGlobal.scoreMultiply = 3f;
				this.multiply2Script.SetDisable();
				this.multiply3Script.itemEnable = true;
				this.multiply3Script.SetPosition(this.transform.position);
			}
			else
			{
				GameGlobal.scoreMultiply = 2f;
				this.multiply3Script.SetDisable();
				this.multiply2Script.itemEnable = true;
				this.multiply2Script.SetPosition(this.transform.position);
			}
			break;
		case (int)ItemType.Shield:
			this.shieldScript.itemEnable = true;
			this.shieldMarkScript.itemEnable = true;
			this.shieldMarkScript.SetPosition(this.transform.position);
			this.shieldEquip = true;
			break;
		case (int)ItemType.BlackHole:
			if (this.dummyBlackHole)
			{
				this.dummyBlackHole.SendMessage("ReNew");
			}
			else
			{
				this.dummyBlackHole = (Transform)UnityEngine.Object.Instantiate(this.external.blackHolePrefab, new Vector3(5.793475f, UnityEngine.Random.Range(5.8f, -4.3f), -1f), Quaternion.Euler(90f, 180f, 0f));
				this.blackHoleScript.itemEnable = true;
				this.blackHoleScript.SetPosition(this.transform.position);
				this.blackHoleEquip = true;
			}
			break;
		case (int)ItemType.AllCarrot:
			this.shakeScript.SetShake();
			this.gameGUI.ChangeObstacleToCarrot();
			this.allCarrotScript.itemEnable = true;
			this.allCarrotScript.SetPosition(this.transform.position);
			break;
		case (int)ItemType.Vaccum:
			this.itemGage.SetGage(15f, 4);
			this.vaccumScript.itemEnable = true;
			this.missileFireScript.SetFire(15f, 4);
			this.vaccumScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Vaccum;
			this.UpdateAnim(CharaAnim.Vaccum);
			this.multiplyWeaponScript.SetDisable();
			break;
		case (int)ItemType.Missile_2X:
			this.itemGage.SetGage(24f, 0);
			this.missileScript.itemEnable = true;
			this.missileFireScript.SetFire(24f, 0);
			this.missileScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Missile_2X;
			this.multiplyWeaponScript.SetEnable(24f, this.transform.position);
			break;
		case (int)ItemType.TripleMissile_2X:
			this.itemGage.SetGage(24f, 2);
			this.tripleMissileScript.itemEnable = true;
			this.missileFireScript.SetFire(24f, 2);
			this.tripleMissileScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.TripleMissile_2X;
			this.multiplyWeaponScript.SetEnable(24f, this.transform.position);
			break;
		case (int)ItemType.MachineGun_2X:
			this.itemGage.SetGage(24f, 1);
			this.machineGunScript.itemEnable = true;
			this.missileFireScript.SetFire(24f, 1);
			this.machineGunScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.MachineGun_2X;
			this.UpdateAnim(CharaAnim.MachineGun);
			this.multiplyWeaponScript.SetEnable(24f, this.transform.position);
			break;
		case (int)ItemType.Laser_2X:
			this.itemGage.SetGage(15f, 3);
			this.laserScript.itemEnable = true;
			this.missileFireScript.SetFire(15f, 3);
			this.laserScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Laser_2X;
			this.UpdateAnim(CharaAnim.Laser);
			this.multiplyWeaponScript.SetEnable(15f, this.transform.position);
			break;
		case (int)ItemType.Vaccum_2X:
			this.itemGage.SetGage(30f, 4);
			this.vaccumScript.itemEnable = true;
			this.missileFireScript.SetFire(30f, 4);
			this.vaccumScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Vaccum_2X;
			this.UpdateAnim(CharaAnim.Vaccum);
			this.multiplyWeaponScript.SetEnable(30f, this.transform.position);
			break;
		// These three lasting items add to maintainItemCount now and place their marks 0.5 s
		// later, so pickups within that half second are all counted before any mark is placed.
		case (int)ItemType.BoosterCharge:
			GameGlobal.boosterCharge = true;
			this.maintainItemCount = checked(this.maintainItemCount + 1);
			this.Invoke("UpdateBoosterCharge", 0.5f);
			break;
		case (int)ItemType.HpDouble:
			// Doubles the HP ceiling and fills life up to it, whatever life was before: with a
			// ceiling of 100, life and ceiling both become 200.
			this.property.lifeCount = GameGlobal.maxHPGage * 2;
			GameGlobal.maxHPGage = this.property.lifeCount;
			this.maintainItemCount = checked(this.maintainItemCount + 1);
			this.Invoke("UpdateHpDouble", 0.5f);
			break;
		case (int)ItemType.ChargeDouble:
			this.SetChargeDouble();
			this.maintainItemCount = checked(this.maintainItemCount + 1);
			this.Invoke("UpdateChargeDouble", 0.5f);
			break;
		// Super mode starts a fresh timer; the time machine resets obstacle generation through
		// CreateObstacle.ResetLevel.
		case 21:
			this.SetSuperMod();
			this.superModScript.itemEnable = true;
			this.superModScript.SetPosition(this.transform.position);
			break;
		case 22:
			this.SetTimeMachine();
			this.timeMachineScript.itemEnable = true;
			this.timeMachineScript.SetPosition(this.transform.position);
			break;
		default:
			this.itemGage.SetGage(12f, 0);
			this.missileScript.itemEnable = true;
			this.missileFireScript.SetFire(12f, 0);
			this.missileScript.SetPosition(this.transform.position);
			this.projectileEquip = ItemType.Missile;
			this.multiplyWeaponScript.SetDisable();
			break;
		}
		// Same weight pinning as SetItem(int, Vector3); the lasting items set no equip flag, but a
		// weapon held from earlier is still pinned.
		if (this.projectileEquip != ItemType.None)
		{
			this.treasureArray[(int)this.projectileEquip].percentage = 1;
		}
		if (this.shieldEquip)
		{
			this.treasureArray[(int)ItemType.Shield].percentage = 1;
		}
		if (this.multiplyEquip)
		{
			this.treasureArray[(int)ItemType.MultiBonus].percentage = 1;
		}
		if (this.blackHoleEquip)
		{
			this.treasureArray[(int)ItemType.BlackHole].percentage = 1;
		}
	}
	/// <summary>
	/// Places the mark in a row at y 4, z -4, using the count and the next slot: one item sits at x
	/// 0; two go to -1.5 then +1.5; three or more go to -3, then 0, then +3 for every later slot.
	/// For example, a count of 3 with slot 1 gives x 0. The slot index then moves on for the next
	/// delayed call.
	/// </summary>
	public virtual void UpdateBoosterCharge()
	{
		this.boosterChargeScript.itemEnable = true;
		Vector3 position = default(Vector3);
		if (this.maintainItemCount == 1)
		{
			position = new Vector3(0f, 4f, -4f);
		}
		else if (this.maintainItemCount == 2)
		{
			if (this.maintainItemIdx == 0)
			{
				position = new Vector3(-1.5f, 4f, -4f);
			}
			else
			{
				position = new Vector3(1.5f, 4f, -4f);
			}
		}
		else if (this.maintainItemIdx == 0)
		{
			position = new Vector3(-3f, 4f, -4f);
		}
		else if (this.maintainItemIdx == 1)
		{
			position = new Vector3(0f, 4f, -4f);
		}
		else
		{
			position = new Vector3(3f, 4f, -4f);
		}
		this.boosterChargeScript.SetPosition(position);
		this.maintainItemIdx = checked(this.maintainItemIdx + 1);
		this.BoosterDoubleMark.itemEnable = true;
		this.BoosterDoubleMark.SetPosition(position);
	}
	/// <summary>
	/// Same slot layout as UpdateBoosterCharge, showing the HP double mark.
	/// </summary>
	public virtual void UpdateHpDouble()
	{
		this.hpDoubleScript.itemEnable = true;
		Vector3 position = default(Vector3);
		if (this.maintainItemCount == 1)
		{
			position = new Vector3(0f, 4f, -4f);
		}
		else if (this.maintainItemCount == 2)
		{
			if (this.maintainItemIdx == 0)
			{
				position = new Vector3(-1.5f, 4f, -4f);
			}
			else
			{
				position = new Vector3(1.5f, 4f, -4f);
			}
		}
		else if (this.maintainItemIdx == 0)
		{
			position = new Vector3(-3f, 4f, -4f);
		}
		else if (this.maintainItemIdx == 1)
		{
			position = new Vector3(0f, 4f, -4f);
		}
		else
		{
			position = new Vector3(3f, 4f, -4f);
		}
		this.hpDoubleScript.SetPosition(position);
		this.maintainItemIdx = checked(this.maintainItemIdx + 1);
		this.HPDoubleMark.itemEnable = true;
		this.HPDoubleMark.SetPosition(position);
	}
	/// <summary>
	/// Same layout again; ChargeDouble shows both the HP and the booster lightning marks in the
	/// same slot.
	/// </summary>
	public virtual void UpdateChargeDouble()
	{
		this.chargeDoubleScript.itemEnable = true;
		Vector3 position = default(Vector3);
		if (this.maintainItemCount == 1)
		{
			position = new Vector3(0f, 4f, -4f);
		}
		else if (this.maintainItemCount == 2)
		{
			if (this.maintainItemIdx == 0)
			{
				position = new Vector3(-1.5f, 4f, -4f);
			}
			else
			{
				position = new Vector3(1.5f, 4f, -4f);
			}
		}
		else if (this.maintainItemIdx == 0)
		{
			position = new Vector3(-3f, 4f, -4f);
		}
		else if (this.maintainItemIdx == 1)
		{
			position = new Vector3(0f, 4f, -4f);
		}
		else
		{
			position = new Vector3(3f, 4f, -4f);
		}
		this.chargeDoubleScript.SetPosition(position);
		this.maintainItemIdx = checked(this.maintainItemIdx + 1);
		this.HPchargeDoubleMark.itemEnable = true;
		this.HPchargeDoubleMark.SetPosition(position);
		this.BoosterchargeDoubleMark.itemEnable = true;
		this.BoosterchargeDoubleMark.SetPosition(position);
	}
}
