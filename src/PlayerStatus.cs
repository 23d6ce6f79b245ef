/*
 * Holds the hero's movement state in a plain singleton that is created on first use; it is not a
 * component, so Start and OnDisable run only when other code calls them. Start saves the original
 * running speed and subscribes to walking-mode and status messages. Reset restores the defaults,
 * moves the main camera onto the hero model, broadcasts PLAYER_STOP and switches to the
 * exploration hero.
 */
using UnityEngine;


public class PlayerStatus 
{
	// publics
	public WalkingMode WalkingMode;
	public StatusEnum Status;
	public float CurrentSpeed;
	public float CurrentDeltaSpeed;
	public float CurrentRotationSpeed;
	public float MaxCurrentSpeed;
	public float MaxRotationSpeed=15.0f;
	public float MaxWalkingSpeed=6.4f;
	public float MaxRunningSpeed=6.4f;
	float MaxRunningSpeedOriginal;
	public bool OnGround=true;
	public GameObject Hero;
    public bool IsInFinishingMode;

	// privates
	static PlayerStatus instance;

	PlayerStatus ()
	{
	}

	public static PlayerStatus GetInstance() 
	{
		// The lock stops two threads from each creating an instance on first use.
		lock (typeof(PlayerStatus))
		{
			if(instance==null)
			{
				instance= new PlayerStatus();
			}
			return instance;
		}
	}

	public void Start()
	{
		// Start must run before Reset, which copies this value back; without it MaxRunningSpeed
		// would become 0.
		MaxRunningSpeedOriginal=MaxRunningSpeed;
		MaxCurrentSpeed=MaxWalkingSpeed;

		CurrentSpeed=0;
		CurrentRotationSpeed=MaxRotationSpeed;
		WalkingMode=global::WalkingMode.LILI_MOVING_VARIATION;

		Messenger<WalkingMode>.AddListener(Messenger.MessageType.SET_PLAYER_WALKING_MODE,SetWalkingStyle);
		Messenger<StatusEnum>.AddListener(Messenger.MessageType.SET_PLAYER_STATUS,SetStatus);
	}


	public void OnDisable() {
		Messenger<WalkingMode>.RemoveListener(Messenger.MessageType.SET_PLAYER_WALKING_MODE, SetWalkingStyle);
		Messenger<StatusEnum>.RemoveListener(Messenger.MessageType.SET_PLAYER_STATUS, SetStatus);
	}

	public void SetWalkingStyle(WalkingMode aWalkingMode)
	{
		WalkingMode=aWalkingMode;
	}

	public void SetStatus(StatusEnum aStatus)
	{
		Status=aStatus;
	}

	public bool IsDoingSomething()
	{
		return Status != StatusEnum.Idle;
	}
	public void Reset ()
	{
		Status = StatusEnum.Idle;
		MaxRotationSpeed = 3;
		CurrentSpeed = 0;
		CurrentRotationSpeed = 0;
		MaxCurrentSpeed = 0;

        MaxRunningSpeed = MaxRunningSpeedOriginal;

        OnGround = true;

		// These lines override the zeros set above, so the net result is MaxCurrentSpeed equal to
		// MaxWalkingSpeed and CurrentRotationSpeed equal to 3.
		MaxCurrentSpeed=MaxWalkingSpeed;
		CurrentSpeed=0;
		CurrentRotationSpeed=MaxRotationSpeed;

		Vector3 newPos = Seltalio.data.Hero.ingameModel.transform.position;
		Seltalio.data.Hero.ingameModel.transform.position = new Vector3(newPos.x, newPos.y, newPos.z);
		UnityEngine.Camera.main.transform.position = Seltalio.data.Hero.ingameModel.transform.position;
        Messenger.Invoke(Messenger.MessageType.PLAYER_STOP);
		Seltalio.data.Hero.SetExplorationHero();
	}
}
