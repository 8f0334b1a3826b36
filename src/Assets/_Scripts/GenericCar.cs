using UnityEngine;

// The player's car forms. CarScriptsManager adds all four to the "Truck" object
// (Truck in slot 0, FireTruck 1, Drill 2, Chopper 3) and enables only the current one;
// LevelController drives the current one with Move and listens to its ICar events.


#region GenericCar

public class GenericCar : MonoBehaviour, ICar
{
    // Local positions of the wheel colliders at start (IntitializeWheels).
    public static Vector3 wheelFLPos;
    public static Vector3 wheelFRPos;
    public static Vector3 wheelRLPos;
    public static Vector3 wheelRRPos;
    // Time of the tween that puts the wheel colliders back (Truck.SetWheelsDrill).
    public static float SpeedForTweenRoti = 1f;

    // A hint zone asks for a form: the matching transform button lights up (PlayerInputView).
    public static event NextTransform onNextTransform;
    // The same zone offers the transform tutorial (LevelController.Tutorial shows it once).
    public static event NextTutorial onNextTutorial;
    // The car's life (LevelController.carLife, 0..100) changed; up is false for damage.
    public static event LifeChanged onLifeChanged;

    public event FinishReached onFinishReached;
    public event CarIsDead onCarIsDead;
    public event ObjectColected onObjectColected;

    protected UserInput inputReader;
    protected Rigidbody carRigidbody;
    protected Transform centerOfMass;
    protected GameStatus gameStatus;
    protected CarUpgrade carUpgrade;

    // Where a collected coin flies to: the coins counter of the in-game interface.
    Vector3 colectablesDestination;

    // In Awake: CarScriptsManager switches a form on and calls its SetDamagePoint before its Start has run.
    void Awake()
    {
        carRigidbody = GetComponent<Rigidbody>();
        centerOfMass = transform.FindChild("CenterOfMass");
    }

    public virtual void Start()
    {
        gameStatus = Singleton<GameManager>.Instance.GetGameStatus();
    }

    public virtual void Move(UserInput _inputReader)
    {
        inputReader = _inputReader;
    }

    // After a transformation: the suspension animation of the new body is replayed on the next Move.
    public virtual void ChangeAnimation()
    {
        WheelCar.playAnimationSuspension = false;
    }

    public virtual void SetDamagePoint()
    {
    }

    public virtual void SetWheelsParent()
    {
    }

    public virtual void SetWheelsDrill()
    {
    }

    public void ApplyDamage(int damage)
    {
        if (LevelController.carDead)
        {
            return;
        }

        LevelController.carLife = Mathf.Max(0f, LevelController.carLife - damage);
        if (onLifeChanged != null)
        {
            onLifeChanged(LevelController.carLife, false);
        }

        if (LevelController.carLife <= 0)
        {
            LevelController.carDead = true;
            if (onCarIsDead != null)
            {
                onCarIsDead();
            }
        }
    }

    public void InitializePositionForColectables()
    {
        colectablesDestination = GameObject.Find("CoinsText").transform.position;
    }

    // Shows the damage ray ends and body colliders of one form (children named with "Normal",
    // "Gun", "Drill" or "Helicopter", as the transform buttons are) and hides the others.
    protected void ShowFormParts(string form)
    {
        ShowChildrenNamed(transform.FindChild("RayCastDamageDestination"), form);
        ShowChildrenNamed(transform.FindChild("BodyCollider"), form);
        carRigidbody.centerOfMass = centerOfMass.localPosition;
    }

    static void ShowChildrenNamed(Transform holder, string part)
    {
        for (int i = 0; i < holder.childCount; i++)
        {
            Transform child = holder.GetChild(i);
            child.gameObject.SetActive(child.name.Contains(part));
        }
    }

    // The wheeled forms' engine from the bought upgrade, with Truck's tables.
    protected static WheelCarProperties UpgradedEngine(CarUpgrade upgrade)
    {
        float[] accelerationArray = new float[] { 50f, 65f, 80f, 105f };
        float[] maxRPMArray = new float[] { 300f, 320f, 340f, 370f };
        int accelerationIndex = 0;
        int rpmIndex = 0;
        if (upgrade.currentUpgrade == 1)
        {
            accelerationIndex = upgrade.currentColor;
        }
        if (upgrade.currentUpgrade == 2)
        {
            accelerationIndex = 3;
            rpmIndex = upgrade.currentColor;
        }
        return new WheelCarProperties(accelerationArray[accelerationIndex], 100f, maxRPMArray[rpmIndex]);
    }

    // The car runs into a pickup, a hint zone or the finish. Unity sends this to disabled
    // scripts too, so only the current form reacts.
    protected void OnTriggerEnter(Collider other)
    {
        if (!enabled)
        {
            return;
        }

        if (other.tag == "Finish")
        {
            if (onFinishReached != null)
            {
                onFinishReached();
            }
        }
        else if (other.tag == "Coins")
        {
            Colect(other, Colectables.Gold);
        }
        else if (other.tag == "Artefact")
        {
            Colect(other, Colectables.Artefact);
        }
        else if (other.tag == "TimeBonus")
        {
            Colect(other, Colectables.TimeBonus);
        }
        else if (other.name.StartsWith("NextTransform_"))
        {
            // e.g. "NextTransform_Drill"
            string form = other.name.Substring("NextTransform_".Length);
            TransformMode transformMode;
            if (System.Enum.TryParse(form, out transformMode) && onNextTransform != null)
            {
                onNextTransform(transformMode);
            }
            if (onNextTutorial != null)
            {
                onNextTutorial();
            }
        }
    }

    void Colect(Collider pickup, Colectables colectedObject)
    {
        // Not counted again, nor left among the remaining coins (LevelController.UpdateRemainingCoins).
        pickup.enabled = false;
        pickup.gameObject.tag = "Untagged";

        if (colectedObject == Colectables.Gold)
        {
            PlayCoinSound();
        }

        ColectablesAnimation flyToCounter = pickup.GetComponent<ColectablesAnimation>();
        if (flyToCounter != null)
        {
            flyToCounter.ColectableAnimation(colectablesDestination);
        }
        else
        {
            Destroy(pickup.gameObject);
        }

        if (onObjectColected != null)
        {
            onObjectColected(colectedObject);
        }
    }

    // Coins picked up in a quick row ring higher.
    static void PlayCoinSound()
    {
        if (LevelController.timeForColectCoins > 0.5f || LevelController.pitchForColectCoins < 1f)
        {
            LevelController.pitchForColectCoins = 1f;
        }
        else
        {
            LevelController.pitchForColectCoins = Mathf.Min(LevelController.pitchForColectCoins + 0.05f, 2f);
        }
        LevelController.timeForColectCoins = 0f;

        AudioSource coinSource = LevelController.coinsSound.audioSource;
        coinSource.pitch = LevelController.pitchForColectCoins;
        coinSource.volume = Singleton<GameManager>.Instance.GetSoundManager().GetFxVolume();
        coinSource.Play();
    }
}

#endregion


#region FireTruck

// Slot 1: the truck with the gun. Drives like the truck; while fire is held it shoots a BulletLaser
// from the gun (FindTargetGun) along the track every fireRate seconds, with the level's gun muzzle flash.
public class FireTruck : WheelCar
{
    const float fireRate = 0.1f;
    float sinceShot = fireRate;

    public override void Move(UserInput _inputReader)
    {
        base.Move(_inputReader);
        sinceShot += Time.deltaTime;
        if (!_inputReader.fire || LevelController.carDead || sinceShot < fireRate)
        {
            return;
        }

        sinceShot = 0f;
        Transform gun = transform.FindChild("FindTargetGun");
        // The bullet flies along its local up: turned so that its up is the gun's forward.
        Quaternion alongTrack = gun.rotation * Quaternion.Euler(90f, 0f, 0f);
        GameObject bullet = new GameObject("BulletLaser");
        bullet.transform.position = gun.position;
        bullet.transform.rotation = alongTrack;
        bullet.AddComponent<BulletLaser>();
        Destroy(Instantiate(Singleton<LevelController>.Instance.gunMuzzle, gun.position, alongTrack), fireRate / 2);
    }

    public override void Start()
    {
        base.Start();
        carUpgrade = gameStatus.GetCarUpgrade(1);
        engine = UpgradedEngine(carUpgrade);
    }

    public override void SetDamagePoint()
    {
        base.SetDamagePoint();
        ShowFormParts("Gun");
    }
}

#endregion


#region Drill

// Slot 2: the truck with the drill. Drives like the truck; its body colliders are the drill's.
public class Drill : WheelCar
{
    public override void Start()
    {
        base.Start();
        carUpgrade = gameStatus.GetCarUpgrade(2);
        engine = UpgradedEngine(carUpgrade);
    }

    public override void SetDamagePoint()
    {
        base.SetDamagePoint();
        ShowFormParts("Drill");
    }
}

#endregion


#region Chopper

// Slot 3: the helicopter. It flies: fire (the chopper button) lifts it, otherwise it sinks;
// accelerate and brake set its forward speed. It stays on the track's plane (x = 0) as the wheeled forms do.
public class Chopper : GenericCar
{
    const float maxSpeed = 20f;
    const float acceleration = 10f;
    const float brake = 20f;
    const float climbSpeed = 6f;
    const float sinkSpeed = 3f;

    public override void SetDamagePoint()
    {
        base.SetDamagePoint();
        ShowFormParts("Helicopter");
    }

    public override void Move(UserInput _inputReader)
    {
        base.Move(_inputReader);
        if (LevelController.carDead || carRigidbody == null)
        {
            return;
        }

        float forward = carRigidbody.velocity.z;
        if (LevelController.stopCar || inputReader.down)
        {
            forward = Mathf.MoveTowards(forward, 0f, brake * Time.deltaTime);
        }
        else if (inputReader.up)
        {
            forward = Mathf.MoveTowards(forward, maxSpeed, acceleration * Time.deltaTime);
        }

        float vertical = inputReader.fire ? climbSpeed : -sinkSpeed;
        carRigidbody.velocity = new Vector3(0f, vertical, forward);
        transform.position = new Vector3(0f, transform.position.y, transform.position.z);
    }
}

#endregion


#region DynamicObject

// An obstacle that can be shot or rammed (Explosion, BulletLaser). At no life left it does
// what the object is for: an explosive explodes, a wall falls.
public class DynamicObject : MonoBehaviour
{
    public int objectLife = 100;

    public void ObjectHit(int damage)
    {
        if (objectLife <= 0)
        {
            return;
        }

        objectLife -= damage;
        if (objectLife <= 0)
        {
            objectLife = 0;

            Explosion explosion = GetComponent<Explosion>();
            if (explosion != null)
            {
                explosion.expl();
            }

            AnimationTriggerWall wall = GetComponent<AnimationTriggerWall>();
            if (wall != null)
            {
                wall.DestroyWall();
            }
        }
    }
}

#endregion


#region Bullet

// The gun's bullet template (GunManager enables each clone).
public class Bullet : MonoBehaviour
{
}

#endregion
