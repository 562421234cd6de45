/*
 * Drives one player character through a small state machine fed by arrow keys, Space, or the same
 * public methods called directly. Press methods record a held-direction flag and build
 * directionMove; release methods zero it and re-apply every direction still held, or fall back to
 * idle. Update translates the player while running, scrolls the main camera forward and clamps the
 * player to a band around the camera. Health reaching zero first pauses the game behind a one-time
 * revive panel; a finished rewarded video restores full health, while CloseHs or a second death
 * kills the player. CallAttack, CheckAttack, OutHit, godie and openSoundStep have no caller in
 * this class and run only when invoked from outside.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public enum PlayerState
	{
		idle, run, attack, skill, hit, die
	};

	/// <summary>
	/// Overwritten in every Awake, so the most recently awakened player is the one others reach.
	/// </summary>
	public static PlayerControl Instance;
	public float speed;
	public Transform center;
	public Transform _ori;
	public Transform _tar;

	/// <summary>
	/// Held-key flags survive attack and hit states, so releasing Space or ending a hit can resume
	/// whatever is still held.
	/// </summary>
	private bool isMoveLeft;
	private bool isMoveRight;
	private bool isMoveUp;
	private bool isMoveDown;
	/// <summary>
	/// Combo step: 1 to 3 while attacking, reset to 0 when the combo or a hit ends.
	/// </summary>
	private int countAttack;
	private bool isAttack;

	/// <summary>
	/// Revive is offered only while this is 0; the first death raises it to 1.
	/// </summary>
	private int countRevive;

	/// <summary>
	/// x is 1 or 0 because facing is done by rotation; y is -1, 0 or 1 for down, none, up.
	/// </summary>
	private Vector2 directionMove;



	public Animator _ani;
	public float hp;
	/// <summary>
	/// Current health; hp stays the maximum and the bar shows _hp / hp.
	/// </summary>
	private float _hp;
	public ChangeBar hpBar;
	public GameObject ove;
	public GameObject win;

	public GameObject hs;

	private SDK.Api.InterstitialAdControl interAdControl;

	public PlayerState playerState;

	void Awake()
	{
		Instance = this;
	}
	void Start () {
		// Time.timeScale persists across scene loads, and the revive, win and game-over panels
		// leave it at 0, so it is reset here.
		Time.timeScale = 1;
		_hp = hp;
		hpBar.changeBar (1);
		countRevive = 0;
		// Passes the character index stored by the menu to the animator.
		_ani.SetFloat ("player", MenuControl.indexnv);
		interAdControl = new SDK.Api.InterstitialAdControl ();
		interAdControl.setAdListener ();
	}

	public void hsFunction()
	{

		// If no ad is ready nothing happens and the revive panel stays open.
		if (UnityEngine.Advertisements.Advertisement.IsReady())
		{
			UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", new UnityEngine.Advertisements.ShowOptions
				{
					resultCallback = res =>
					{
						// Only a finished video revives; any other result leaves the panel up for
						// CloseHs.
						if (res.ToString() == "Finished")
						{
							_hp = hp;
							hpBar.changeBar(1);
							_ani.SetFloat("player", MenuControl.indexnv);
							isMoveLeft = false;
							isMoveRight = false;
							isMoveUp = false;
							isMoveDown = false;
							countAttack = 0;
							isAttack = false;
							// Undoes the pause applied in hit when the revive panel opened.
							Time.timeScale = 1;
							Idle();
							// For one second the player sits on another layer, restored by
							// ChangeToplayer through Invoke, giving a short grace period after
							// reviving.
							gameObject.layer = LayerMask.NameToLayer("nothing");
							hs.SetActive(false);
							Invoke("ChangeToplayer",1f);
						}
					}
				});
		}
	}

	void ChangeToplayer()
	{gameObject.layer = LayerMask.NameToLayer("player");}

	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			OnMoveLeft();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			OnMoveRight();
		}
		if (Input.GetKeyUp (KeyCode.LeftArrow)) {
			OutMoveLeft ();
		}
		if (Input.GetKeyUp (KeyCode.RightArrow)) {
			OutMoveRight ();
		}
		
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			OnMoveUp ();
		}
		if (Input.GetKeyUp (KeyCode.UpArrow)) {
			OutMoveUp ();
		}
		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			OnMoveDown ();
		}
		if (Input.GetKeyUp (KeyCode.DownArrow)) {
			OutMoveDown ();
		}

		if (Input.GetKeyDown (KeyCode.Space)) {
			Attack ();
		}
		if (Input.GetKeyUp (KeyCode.Space)) {
			OutAttack ();
		}

		if (Input.GetKeyDown ("escape")) {
			home ();
		}

		// Movement happens only in run; Normalize keeps diagonal speed equal to straight speed.
		if (playerState == PlayerState.run) {
						transform.Translate (Vector3.Normalize (directionMove) * Time.smoothDeltaTime * speed);
			// The camera only scrolls forward: directionMove.x is local, so the facing is checked.
			if(GameManager.Instance.isMoveCam)
			{if(transform.position.x > Camera.main.transform.position.x -2 && transform.right.x > 0)
			{
					Camera.main.transform.position += new Vector3(Vector3.Normalize(directionMove).x * Time.smoothDeltaTime * speed,0,0);
			}
			}
				}
		// Example: camera at x = 10 keeps the player between x = 4 and 16; y stays in [-3.6, -0.7]
		// and z is taken from center's y.
		transform.position = new Vector3 (Mathf.Clamp(transform.position.x,Camera.main.transform.position.x -6 , Camera.main.transform.position.x+6), Mathf.Clamp(transform.position.y,-3.6f,-0.7f), center.position.y);
	}


	void Idle()
	{
		playerState = PlayerState.idle;
		_ani.Play ("player_idle", 0, 0);
	}

	/// <summary>
	/// The flag is set in every state so the direction can resume later; the move clip restarts
	/// only from idle, not on repeated presses while running.
	/// </summary>
	public void OnMoveLeft ()
	{
		isMoveLeft = true;
		if (playerState == PlayerState.idle) {
				_ani.Play ("player_move", 0, 0);

				}

		if (playerState == PlayerState.idle || playerState == PlayerState.run) {
						transform.eulerAngles = new Vector2 (0, 180);
						// x stays 1 because the 180° turn flips local right, so local translation
						// heads left.
						directionMove = new Vector2 (1, directionMove.y);
						playerState = PlayerState.run;
						
				}
		
	}

	public void OnMoveRight ()
	{
		isMoveRight = true;
		if (playerState == PlayerState.idle) {
			_ani.Play ("player_move", 0, 0);
				}
		if (playerState == PlayerState.idle || playerState == PlayerState.run) {
						transform.eulerAngles = new Vector2 (0, 0);
						directionMove = new Vector2 (1, directionMove.y);
						playerState = PlayerState.run;
						
				}
	}

	public void OnMoveUp ()
	{
		isMoveUp = true;
		if (playerState == PlayerState.idle) {
			_ani.Play ("player_move", 0, 0);
				}
		if (playerState == PlayerState.idle || playerState == PlayerState.run) {
						// Keeps the current x, so up plus a horizontal key gives a diagonal.
						directionMove = new Vector2 (directionMove.x, 1);
						playerState = PlayerState.run;
						

				}
	}

	public void OnMoveDown ()
	{
		isMoveDown = true;
		if (playerState == PlayerState.idle) {
			_ani.Play ("player_move", 0, 0);
				}
		if (playerState == PlayerState.idle || playerState == PlayerState.run) {
						directionMove = new Vector2 (directionMove.x, -1);
						playerState = PlayerState.run;
						
				}
	}

	public void OutMoveLeft()
	{isMoveLeft = false;
		// Zeroes both axes, then rebuilds the vector from every direction still held; only in run,
		// since attack and hit resume movement themselves when they end.
		directionMove = Vector2.zero;
		if(playerState == PlayerState.run)
		{if(isMoveRight)
			{OnMoveRight();}
			if(isMoveDown){OnMoveDown();}
			if(isMoveUp){OnMoveUp();}
			if(!isMoveRight && !isMoveUp && !isMoveDown) {Idle();}
				}
	}
	public void OutMoveUp()
	{isMoveUp = false;
		directionMove = Vector2.zero;
		if(playerState == PlayerState.run)
		{if(isMoveRight)
			{OnMoveRight();}
			if(isMoveDown){OnMoveDown();}
				if(isMoveLeft){OnMoveLeft();}
				if(!isMoveRight && !isMoveLeft && !isMoveDown) {Idle();}
				}
	}
	public void OutMoveDown()
	{isMoveDown = false;
		directionMove = Vector2.zero;
		if(playerState == PlayerState.run)
		{if(isMoveRight)
			{OnMoveRight();}
			if(isMoveUp){OnMoveUp();}
				if(isMoveLeft){OnMoveLeft();}
				if(!isMoveRight && !isMoveLeft && !isMoveUp) {Idle();}
				}
	}
	public void OutMoveRight()
	{isMoveRight = false;
		directionMove = Vector2.zero;
		if(playerState == PlayerState.run)
		{if(isMoveLeft)
			{OnMoveLeft();}
			if(isMoveDown){OnMoveDown();}
			if(isMoveUp){OnMoveUp();}
			if(!isMoveLeft && !isMoveUp && !isMoveDown) {Idle();}
				}
	}

	public void Attack()
	{
		// Attack starts only from idle or run; presses during attack, hit or die are ignored.
		if (playerState == PlayerState.idle || playerState == PlayerState.run) {
			isAttack = true;
			playerState = PlayerState.attack;
			CallAttack();

				}
	}

	public void OutAttack()
	{isAttack = false;
	}

	/// <summary>
	/// Each call advances the combo 3 → 4 → 1, playing player_attack1 to 3 while Space is held;
	/// once released, the next call ends the combo and resumes held movement or idles.
	/// </summary>
	void CallAttack()
	{countAttack++;
		if (countAttack > 3)
						countAttack = 1;
		if (isAttack) {
			_ani.Play ("player_attack" + countAttack, 0, 0);
				} else {
			countAttack = 0;
			playerState = PlayerState.idle;
				if(isMoveLeft)
				{OnMoveLeft();}
				if(isMoveRight){OnMoveRight();}
				if(isMoveDown){OnMoveDown();}
				if(isMoveUp){OnMoveUp();}
				if(!isMoveLeft && !isMoveRight && !isMoveUp && !isMoveDown) {Idle();}
				}
	}

	void CheckAttack()
	{
		AudioControl.Instance.OpenSound ("attack1");
		// Casts from _ori toward _tar over exactly their distance, filtered by the constant layer
		// mask.
		RaycastHit2D[] hit = Physics2D.RaycastAll (_ori.position, _tar.position - _ori.position,Vector3.Distance(_ori.position,_tar.position),512);
		if(hit.Length>0)
				{
						for(int j=0;j<hit.Length;j++)
						if(hit[j].collider.gameObject.tag == "enemy")
							{
							// Every enemy-tagged collider on the ray takes one damage.
							hit[j].collider.gameObject.GetComponent<EnemyControl>().hit(1);
							}
				}
	}

	public void hit()
	{
		
		// Example: hp = 5, after one hit _hp = 4 and the bar shows 0.8.
		_hp--;

		hpBar.changeBar (_hp / hp);
		// Any hit cancels the combo and stops movement, but held-key flags are kept for OutHit.
		isAttack = false;
		countAttack = 0;
		directionMove = Vector2.zero;
		if (_hp > 0) {
			playerState = PlayerState.hit;
			AudioControl.Instance.OpenSound("playerhit");
			_ani.Play ("player_hit",0,0);
				}

		else {
			// First time at zero or below: the state is left unchanged, the game pauses and the
			// revive panel opens; later deaths go straight to die.
			if(countRevive == 0)
			{countRevive++;
				Time.timeScale = 0;
				hs.SetActive(true);
			}
			else{
			playerState = PlayerState.die;
			AudioControl.Instance.OpenSound("playerdie");
			_ani.Play("player_die",0,0);
			gameObject.layer = LayerMask.NameToLayer("nothing");
			}
			}
	}

	/// <summary>
	/// Declining the revive: restores timeScale so the death clip can play, then hides the panel.
	/// </summary>
	public void CloseHs(){
		playerState = PlayerState.die;
		Time.timeScale = 1;
		AudioControl.Instance.OpenSound("playerdie");
		_ani.Play("player_die",0,0);
		gameObject.layer = LayerMask.NameToLayer("nothing");
		hs.SetActive(false);
	}

	/// <summary>
	/// The active check keeps repeated calls from showing the ad or panel twice.
	/// </summary>
	public void winCall()
	{ if(!win.activeInHierarchy)
		{interAdControl.loadAndShowAds("game_over");
			Time.timeScale = 0;
			win.SetActive(true);
		}
	}

	/// <summary>
	/// Same one-time guard as winCall, for the game-over panel.
	/// </summary>
	void godie()
	{
		if (!ove.activeInHierarchy) {
			interAdControl.loadAndShowAds("game_over");
			Time.timeScale = 0;
			ove.SetActive (true);
				}
		}

	void openSoundStep()
	{
		AudioControl.Instance.OpenSound ("buocchan");
	}

	/// <summary>
	/// Every entry of an enemy-tagged collider costs one health.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{if(col.gameObject.tag == "enemy")
		{
			hit ();
			}
	}

	/// <summary>
	/// Leaves the hit state the same way a finished combo does: idle, then re-apply held
	/// directions.
	/// </summary>
	void OutHit()
	{
		playerState = PlayerState.idle;
		if(isMoveLeft)
		{OnMoveLeft();}
		if(isMoveRight){OnMoveRight();}
		if(isMoveDown){OnMoveDown();}
		if(isMoveUp){OnMoveUp();}
		if(!isMoveLeft && !isMoveRight && !isMoveUp && !isMoveDown) {Idle();}
	}

	public void next()
	{
		// The map index stops at 10; from 10 the same map reloads.
		if(MenuControl.indexmap<10)
		{MenuControl.indexmap++;}
		Application.LoadLevel ("a");
	}

	public void replay()
	{
		Application.LoadLevel ("a");
	}

	public void home()
	{
		// The ad is requested before the menu scene loads.
		interAdControl.loadAndShowAds("back_to_menu");
		Application.LoadLevel ("menu");
	}
}
