/*
 * Runs the player ball as a per-frame state machine. From the start state, a tap begins a drag:
 * the drag bends the beak and widens the camera view, and release launches the ball upward. While
 * the ball flies, each tap raycasts forward and acts on the hit layer: wood pins the ball and
 * scores, stone and crates retract the beak, and dead zones fail the level, as does touching the
 * floor. EndGameShow starts a scripted jump toward the chest, after which a tap pays out coins and
 * passes the level. PrepareLevel and ClearScene rebuild the level and restore the pose, animator
 * and scoring state cached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class PlayerControll : MonoSingleton<PlayerControll> {
	/// <summary>
	/// Animator layer indexes. ShapeByRot bends only while the base layer is in "extended", and the
	/// shader layer's greatFlash state marks a power shot.
	/// </summary>
	private readonly int BaseAnimLayer = 0;
	private readonly int MoveAnimLayer = 1;
	private readonly int ShaderAnimLayer = 2;
	public Text forceText;
	public GameObject HolePrefab;
	//弹力橡皮筋
	public GameObject BarGO;
	//弹力橡皮筋枢纽头
	public GameObject JointGO;
	/// <summary>
	/// Raycasts start from this body's position, and during the end jump LateUpdate places this
	/// object relative to it.
	/// </summary>
	public Rigidbody ballRigidBody;
	//开始触摸的位置
	private Vector3 TouchePositionCache;
	//执行拉伸的节点
	public GameObject SkinRoot;
	//当前这一段位移所要改变的Y轴
	public float YRotateCache;
	private Animator BallAnim;
	public Transform BeakTrans;
	public Transform BeakTail;
	public Transform SkinRootTrans;
	private Vector3 startBeakTransCache;
	/// <summary>
	/// Vector from beak tail to beak, taken once in Start. ShapeByRot always rotates this fixed
	/// vector, so bends never build on each other.
	/// </summary>
	private Vector3 StartRadiusCache;
	public Transform BeakShakeNode;
	private Camera GameCamera;
	/// <summary>
	/// Spring-back after a wood hit. inertialForceCache is the target swing; it flips sign and
	/// shrinks each time currentInertialForce reaches it. Both tilt the beak while the player is
	/// not dragging.
	/// </summary>
	private float inertialForceCache = 0f;
	private float currentInertialForce =0f;
	public ParticleSystem PowerPS;
	public ParticleSystem PowerNoMovePS;
	public TrailRenderer NormalTrail;
	//初始化位置缓存
	private Vector3 StartPos;
	/// <summary>
	/// Lowest world Y the beak may reach while bending. ClearScene resets it to -6, and checkpoint
	/// platforms raise it during a flight.
	/// </summary>
	private float MinY = -5f;
	private Vector3 BallStartLocalPos;
	private Vector3 BallStartPos;
	private Quaternion BallStartLocalRot;
	/// <summary>
	/// Timing of the scripted end jump: elapsed time, the x at its start, and its total duration
	/// set by EndGameShow.
	/// </summary>
	private float startChestTime;
	private float startChestX;
	private float AllChestTime;
	private float ChestSpeed;

	// Use this for initialization
	void Start () {
		// These caches form the reference pose that PrepareLevel and ClearScene restore, so they
		// must be taken before PrepareLevel runs.
		GameCamera = MonoSingleton<GameData>.Instance.CameraRoot.GetComponent<Camera>();
		BallStartPos = SkinRoot.transform.position;
		BallStartLocalPos = SkinRoot.transform.localPosition;
		BallStartLocalRot = SkinRoot.transform.localRotation;
		StartPos = transform.localPosition;
		startBeakTransCache = BeakTrans.position;
		StartRadiusCache = BeakTrans.position - BeakTail.transform.position;
		skinScaleCache = SkinRoot.transform.localScale;
		if(ballRigidBody == null){
			Debug.LogError("No RigidBody Find");
		}
		BallAnim = transform.GetComponent<Animator> ();
		int levelID = MonoSingleton<PlayerData>.Instance.CurrentEnterLv;
		PrepareLevel (levelID);
		
	}
	private BallState ballstate = BallState.BallState_Start;
	// Update is called once per frame
	void Update () {
		if (ballstate == BallState.BallState_Start) {
			StartUpdate();
		}
		if (ballstate == BallState.BallState_Run) {
			RunUpdate ();
		}	
		if (ballstate == BallState.BallState_AddForce) {
			AddForceUpdate ();
		}
		if (ballstate == BallState.BallState_GetBonus) {
			BonusUpdate ();
		}
		if (Input.GetMouseButtonDown(0)) { 
		} 
		if (Input.GetMouseButton(0) && ballstate == BallState.BallState_AddForce) {
		}
		if (Input.GetMouseButtonUp (0) && ballstate == BallState.BallState_AddForce) {
		}

		if (ballstate == BallState.BallSate_JumpToFloor) {
			startChestTime += Time.deltaTime;
			if(startChestTime < AllChestTime){
				Vector3 pos = ballRigidBody.transform.position;
				if(ballRigidBody.transform.position.z < 6f){
					// While short of z 6, z is set to the elapsed fraction of (6 -
					// BallStartPos.z); from 6 on it is held there.
					pos.z = (6f - BallStartPos.z) * startChestTime / AllChestTime;
				}
				else{
					pos.z = 6f;
				}
				// x moves linearly to 0. With startChestX 2 and AllChestTime 1, x is 1 at 0.5 s
				// and 0 at the end.
				if(Mathf.Abs(pos.x) > 0.01f){
					float addChestX = - startChestX / AllChestTime;
					pos.x = startChestX + addChestX * startChestTime;
				}
				else{
					pos.x = 0;
				}
				ballRigidBody.transform.position = pos;
			}
			else{
				// Once AllChestTime has passed, the ball snaps into its landing pose.
				BallAnim.SetTrigger("done");
				OnBallLandFinal();
			}
		}

		// The shown score counts up about 500 per second. At 60 fps that is (int)(0.0167 * 500 +
		// 0.5) = 8 per frame, clamped so it never passes currentScore.
		if (currentScore > showScore) {
			showScore += (int)(Time.deltaTime * 500f + 0.5f);

			if(showScore > currentScore){
				showScore = currentScore;
			}
			Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshScore, showScore);
		}
		// Keeps the end ring lined up with the player's x while aiming and flying.
		if (ballstate == BallState.BallState_AddForce || ballstate == BallState.BallState_Run) {
			Vector3 pos = MonoSingleton<GameData>.Instance.EndRingRoot.transform.position;
			pos.x = transform.position.x;
			MonoSingleton<GameData>.Instance.EndRingRoot.transform.position = pos;
		}
	}
	void LateUpdate(){
		// Runs after physics has moved the ball. It keeps this object 2 units ahead in z, spins
		// the skin, and stops the power effect once the ball falls.
		if(ballstate == BallState.BallSate_JumpToFloor){
			if(ballRigidBody.velocity.y <= - 0.01f && PowerPS.isPlaying){
				PowerPS.Stop(true);
			}
			Vector3 temp = ballRigidBody.transform.position;
			temp.z += 2f;
			transform.position = temp;
			if(YRotateCache > 0.01f){
				SkinRoot.transform.Rotate(new Vector3(YRotateCache * Time.deltaTime,0,0));
			}
		}
	}

	/// <summary>
	/// Casts an unlimited ray from the ball along this object's forward axis. Only the five listed
	/// layers can be hit.
	/// </summary>
	private bool TryFindTouchPoint(out RaycastHit info){
		Vector3 dir = transform.TransformDirection (Vector3.forward);
		Ray ray = new Ray (ballRigidBody.transform.position, dir);
		int mask = (1 << LayerMask.NameToLayer("Wood"))
			| (1 << LayerMask.NameToLayer("Stone"))
				|(1 << LayerMask.NameToLayer("DeadZone"))
				|(1 << LayerMask.NameToLayer("PowerZone"))
				|(1 << LayerMask.NameToLayer("Crate"));
		return Physics.Raycast (ray,out info, Mathf.Infinity, mask);
	}

	/// <summary>
	/// Faces the hole into the surface and offsets it 0.01 back out. It is parented under LevelRoot
	/// so ClearScene removes it, and this object is parented to the hit transform so it moves with
	/// that surface.
	/// </summary>
	private void CreateHole(RaycastHit info){
			GameObject go = Instantiate(HolePrefab, info.point, Quaternion.identity);
			go.transform.LookAt(info.point - info.normal);
			go.transform.Translate(Vector3.back * 0.01f);
			go.transform.parent = MonoSingleton<GameData>.Instance.LevelRoot.transform;
			transform.parent = info.transform;
			MonoSingleton<GameData>.Instance.HitOnPSRoot.transform.position = info.point;
			ParticleSystem HitOnPs = MonoSingleton<GameData>.Instance.HitOnPSRoot.GetComponent<ParticleSystem>();
			HitOnPs.Stop();
			HitOnPs.Play();
	}
	
	void OnTriggerEnter(Collider other){
		Debug.Log("trigger by " + other.gameObject.name);
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log("Collide  by " + collision.gameObject.name);
		// A ball already dead (a dead zone) fails only once.
		if (collision.gameObject.layer == LayerMask.NameToLayer("Floor") && ballstate != BallState.BallState_Dead) {
			Debug.Log("Dead by  collide floor" + collision.gameObject.name);
			ballstate = BallState.BallState_Dead;
			MonoSingleton<MyGameManager>.Instance.OnLevelFailed();
			MonoSingleton<SoundManager>.Instance.PlaySound("defeat");
			Singleton<UIManager>.Instance.ShowGameUI("FailUI");
		}
	}

	private Vector3 skinScaleCache;
	/// <summary>
	/// Unparents the player and resets its scale and rotation before the level is cleared and
	/// built. The level starts pinned only if the forward ray's first hit is Wood; otherwise an
	/// error is logged.
	/// </summary>
	public void PrepareLevel(int levelIndex){
		SkinRoot.transform.parent = null;
		transform.parent = null;
		transform.localScale = Vector3.one;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		SkinRoot.transform.parent = transform;
		SkinRoot.transform.localScale = skinScaleCache;
		InlandSdkTools.instance.LevelStart (levelIndex.ToString ());
		MonoSingleton<MyGameManager>.Instance.ResetBestScore();
		ClearScene ();
		MonoSingleton<LevelMaker>.Instance.MakeLevel (levelIndex);
		RaycastHit info;
		var hasValue = TryFindTouchPoint (out info);
		if (hasValue && info.collider.gameObject.layer == LayerMask.NameToLayer("Wood")) {
			CreateHole(info);
		} else {
			Debug.LogError("no touch point find when level start");
		}
		// Gravity stays off until a release in AddForceUpdate turns it on.
		ballRigidBody.useGravity = false;
		Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshlevel,MonoSingleton<PlayerData>.Instance.CurrentEnterLv);

		Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshBestScore, MonoSingleton<PlayerData> .Instance.GetBestScore ());
		Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshScore, currentScore,0);


	}

	public void LoadSkin(int skinIndex){
		// Indexes at or above the skin count fall back to skin 0.
		if (skinIndex>=MonoSingleton<GameData>.Instance.BallSkins.Length){
			skinIndex=0;
		}
		var skin = GameObject.Instantiate(MonoSingleton<GameData>.Instance.BallSkins[skinIndex]);
		skin.transform.parent = SkinRoot.transform;
		skin.transform.localPosition = Vector3.zero;
	}
	private int currentPerfectCombo = 0;
	private int currentScore = 0;
	private int showScore = 0;
	public void ResetCurrentScore(){
		currentScore = 0;
	}
	/// <summary>
	/// Resets per-attempt state. currentScore is kept (ResetCurrentScore clears it), and showScore
	/// is snapped to it so no count-up runs after a restart.
	/// </summary>
	public void ClearScene(){
		PowerNoMovePS.Stop();
		MinY = -6f;
		currentPerfectCombo = 0;
		showScore = currentScore;
		ballRigidBody.velocity = Vector3.zero;
		ballRigidBody.angularVelocity = Vector3.zero;
		
		BallAnim.SetBool("dead", false);
		BallAnim.SetTrigger("reset");
		BallAnim.Play("still",MoveAnimLayer );
		BallAnim.Play("default",ShaderAnimLayer );
		BallAnim.SetBool("bonus",false );
		SkinRoot.transform.parent = transform;
		transform.parent = null;

		// Object.Destroy takes effect at the end of the frame, so childCount and child indexes
		// stay stable during this loop.
		for (int i = 0; i < MonoSingleton<GameData>.Instance.LevelRoot.transform.childCount; i++) {
			Object.Destroy(MonoSingleton<GameData>.Instance.LevelRoot.transform.GetChild(i).gameObject);
		}
		YRotateCache = 0f;
		ballstate = BallState.BallState_Start;
		transform.position = StartPos;
		SkinRoot.transform.localPosition = BallStartLocalPos;
		SkinRoot.transform.localRotation = BallStartLocalRot;
		CameraControll cc = MonoSingleton<GameData>.Instance.CameraRoot.GetComponent<CameraControll>();
		cc.Restart();
		startBeakTransCache = BeakTrans.position;
		BeakTrans.localRotation = Quaternion.Euler(Vector3.zero);
		BeakTrans.localPosition = new Vector3(0, 2, 0);
	}


	/// <summary>
	/// True when any UI element lies under the pointer, so taps on buttons are not read as game
	/// input.
	/// </summary>
	public bool IsTouchedGUIObjects(){
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		pointer.pressPosition = Input.mousePosition;
		pointer.position = Input.mousePosition;
		List<RaycastResult> list = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (pointer, list);
		return list.Count > 0;
	}
	public void ShowCoin(){
		StartCoroutine (CoinShow ());
	}
	/// <summary>
	/// Credits all coins at once, then spawns one coin every 0.2 s and passes the level 2 s after
	/// the last one; five coins take about 3 s. A level with fewer than one bonus coin still pays
	/// one.
	/// </summary>
	IEnumerator CoinShow(){
		Debug.Log("coin show ");
		var cf = MonoSingleton<LevelMaker>.Instance.GetCurrentLevelInfo();
		var coinNum = cf.LevelBonusGoldNum;
		if(coinNum < 1){
			coinNum = 1;
		}
		MonoSingleton<PlayerData>.Instance.AddCoin(coinNum);
		Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshCoin, coinNum);
		for (int i=0;i<coinNum;i++){
			yield return new WaitForSeconds (0.2f);
			var go = GameObject.Instantiate(MonoSingleton<GameData>.Instance.GoldPrefab);
			CoinControll ccl = go.GetComponent<CoinControll>();
			ccl.ChestCoinShow();
		}
		yield return new WaitForSeconds(2f);
		MonoSingleton<MyGameManager>.Instance.OnLevelPassed();
	}
	public void EndGameShow(){
		// Restores solid collisions and ensures an upward speed of at least 15. Duration follows
		// from it: 15 gives 15 / 30 * 2 = 1 s, and 24 gives 1.6 s.
		ballRigidBody.GetComponent<Collider>().isTrigger = false;
		ballstate = BallState.BallSate_JumpToFloor;
		Vector3 ballforce = ballRigidBody.velocity;
		if(ballforce.y < 15f){
			ballforce.y = 15f;
		}
		AllChestTime = ballforce.y / 30f * 2f;
		ballRigidBody.velocity = ballforce;
		ballRigidBody.useGravity = true;
		MonoSingleton<CameraControll>.Instance.Win();
		BallAnim.SetTrigger("win");
		startChestTime = 0f;
		startChestX = ballRigidBody.transform.position.x;
	}


	/// <summary>
	/// Dragging down from the touch point builds force. A pointer 100 pixels below it with
	/// ForceMulti 0.2 gives 20, upward drags give 0, and the result is capped at MaxForce.
	/// </summary>
	private float CalculateForce(){
		float force = - (Input.mousePosition.y - TouchePositionCache.y) * MonoSingleton<GameData>.Instance.ForceMulti;
		if (force < 0) {
			force = 0;
		}
		var maxForce = MonoSingleton<GameData>.Instance.MaxForce;
		if(force > maxForce){
			force = maxForce;
		}
		return force;
	}

	private void ShapeByRot(float XRotAngle, float ZRotAngle){
		if (!BallAnim.GetCurrentAnimatorStateInfo(BaseAnimLayer).IsName("extended")){
			return;
		}
		// Rotation is zeroed so the tail-to-beak vector is applied along world axes.
		transform.rotation = Quaternion.Euler(Vector3.zero);
		Vector3 curd = Quaternion.Euler(XRotAngle,0,ZRotAngle) * StartRadiusCache;
		//为了保证橡皮筋总体长度不变，缩短橡皮筋的长度，缩短
		curd = (1 - Mathf.Abs(XRotAngle) / 90 * 0.2f) * curd;

		// With XRotAngle -40, the scale is 1 - 40 / 90 * 0.2, about 0.91.
		Vector3 curBeakPos = curd + BeakTail.transform.position;
		BeakTrans.position = curBeakPos;
		curBeakPos = BeakTrans.position;
		// The beak is never pushed below MinY.
		if(curBeakPos.y < MinY){
			curBeakPos.y = MinY;
			BeakTrans.position = curBeakPos;
		}
		// The beak tilts 1.5 times the bend angle, and the skin snaps to SkinRootTrans so the ball
		// rides on the beak.
		BeakTrans.localRotation = Quaternion.Euler(XRotAngle * 1.5f,0,ZRotAngle);
		SkinRoot.transform.position = SkinRootTrans.position;
		SkinRoot.transform.rotation = SkinRootTrans.rotation;
	}

	/// <summary>
	/// Stops motion and effects, resets all three animator layers, sends the camera to the chest,
	/// and places the ball at x 0, z 6 at the ring's height. The state then waits until
	/// WaitGotoChest sets GetBonus.
	/// </summary>
	public void OnBallLandFinal(){
		ballRigidBody.velocity = Vector3.zero;
		ballRigidBody.angularVelocity = Vector3.zero;
		BallAnim.Play("default",BaseAnimLayer );
		BallAnim.Play("still" ,MoveAnimLayer);
		BallAnim.Play("default",ShaderAnimLayer );
		PowerPS.Stop(true);
		PowerNoMovePS.Stop();
		ballstate = BallState.BallState_WaitCamGotoChest;
		MonoSingleton<CameraControll>.Instance.GotoChest();
		Vector3 ballPos = new Vector3(0,MonoSingleton<GameData>.Instance.EndRingRoot.transform.position.y, 6f);
		ballRigidBody.transform.position = ballPos;
	}

	public void WaitGotoChest(){
		ballstate = BallState.BallState_GetBonus;
	}
	IEnumerator GotoNextLevel(){
		yield return new WaitForSeconds(1f);
		MonoSingleton<MyGameManager>.Instance.OnLevelPassed();
	}
	
	public BallState GetBallState(){
		return ballstate;
	}

	public Vector3 GetBallPosition(){
		return ballRigidBody.transform.position;
	}

	public void OnGameFail(){
		// Repeat calls after death do nothing. Otherwise currentScore goes through SetBestScore
		// and the shown score snaps to it.
		if (ballstate == BallState.BallState_Dead) {
			return;
		}
		PowerNoMovePS.Stop();
		MonoSingleton<PlayerData>.Instance.SetBestScore (currentScore);
		Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshBestScore, currentScore);
		showScore = currentScore;
		ballstate = BallState.BallState_Dead;
		MonoSingleton<MyGameManager>.Instance.OnLevelFailed ();
	}

	public void OnCollideToCheckPointPlat(float pos){
		// Checkpoint platforms raise the bend floor only while the ball is flying.
		if (ballstate == BallState.BallState_Run) {
			MinY = pos;
		}
	}


	public void ReduceYRot(){
		// Cuts spin to 30% per call, so 10 becomes 3, then 0.9. At or below 0.1 it is zeroed.
		if (YRotateCache > 0.1f){ 
			YRotateCache = YRotateCache * 0.3f;
		} else {
			YRotateCache =0f;
		}
	}
	void BonusUpdate(){
		// The state changes on the first tap, so the payout cannot start twice.
		if (Input.GetMouseButtonDown(0)) {
			ballstate = BallState.BallState_ShowBonusCoin;
			BallAnim.SetBool("bonus", true);
			ShowCoin();
		}
	}

	void StartUpdate(){
		// A tap outside the UI starts aiming, and the drag is measured from this position.
		if (!IsTouchedGUIObjects() && Input.GetMouseButtonDown(0)) {
			TouchePositionCache = Input.mousePosition;
			ballstate = BallState.BallState_AddForce;
		} 
	}

	void AddForceUpdate(){
		var force = 0f;
		if (!IsTouchedGUIObjects()) {
			// Pressing again while aiming restarts the drag from the new pointer position.
			if (Input.GetMouseButtonDown(0)) { 
				TouchePositionCache = Input.mousePosition;
			} 
			if (Input.GetMouseButton(0)) {
				force = CalculateForce ();
			}
			if (Input.GetMouseButtonUp (0)) {
				float upForce = CalculateForce();
				// Releases at or below MinForce do not launch; the ball stays aiming and the beak
				// relaxes.
				if(upForce > MonoSingleton<GameData>.Instance.MinForce){
					MonoSingleton<SoundManager>.Instance.PlaySound("release");
					MonoSingleton<VibrationManager>.Instance.StartVibrator(50,50);
					
					var releaseFlashState = BallAnim.GetCurrentAnimatorStateInfo(ShaderAnimLayer);
					// A release during greatFlash (set by a bullseye) adds MaxForce *
					// PowerForceMulti and makes the collider a trigger so the ball passes through
					// objects. RunUpdate restores it on the next tap or once the ball falls.
					if(releaseFlashState.IsName("greatFlash")){
						upForce += MonoSingleton<GameData>.Instance.MaxForce * MonoSingleton<GameData>.Instance.PowerForceMulti;
						PowerPS.Play();
						PowerNoMovePS.Stop();
						NormalTrail.enabled = false;
						BallAnim.SetTrigger("doneFlash");
						ballRigidBody.GetComponent<Collider>().isTrigger = true;
					}
					else{
						if(!NormalTrail.enabled){
							NormalTrail.enabled = true;
						}
					}
					ballRigidBody.useGravity = true;
					// VelocityChange ignores mass, so upForce is added directly as upward speed,
					// and the spin rate is proportional to it.
					ballRigidBody.AddForce(Vector3.up * upForce, ForceMode.VelocityChange);
					YRotateCache = Mathf.Abs(upForce) * MonoSingleton<GameData>.Instance.BallRotateMulti;
					BeakTrans.localRotation = Quaternion.Euler(Vector3.zero);
					BeakTrans.localPosition = new Vector3(0,2,0);
					
					
					SkinRootTrans.localPosition = new Vector3(0,2,0);
					BeakShakeNode.localRotation = Quaternion.Euler(0,0,0);
					BallAnim.SetTrigger("jump");
					BallAnim.SetTrigger("retract");
					// Both objects are unparented so the ball flies free of the wood it was pinned
					// to. The return skips the bending code for this frame.
					transform.parent = null;
					SkinRoot.transform.parent = null;
					SkinRoot.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2f);
					
					MonoSingleton<CameraControll>.Instance.SetTargetFov (60f);
					MonoSingleton<CameraControll>.Instance.StartFollow(gameObject);
					ballstate = BallState.BallState_Run;
					return;
				}
			} 
		}
		// While dragging, spring-back is cancelled. Otherwise the swing oscillates. From a target
		// of 3, current climbs 1, 2, 3; the target becomes -2.4 and current falls to it, then the
		// target becomes 1.2, then -0.96, then 0.48. Targets within ±0.5 zero both values.
		if(force > 1 ){
			inertialForceCache = 0;
			currentInertialForce = 0;
		}
		else {
			force = 0;
			if(inertialForceCache < - 0.5f){
				if(currentInertialForce > inertialForceCache){
					currentInertialForce -= Mathf.Abs(inertialForceCache)/3;
				}
				else{
					currentInertialForce = inertialForceCache;
					inertialForceCache *= -0.5f;
				}
			}
			else if(inertialForceCache > 0.5f) {
				if(currentInertialForce < inertialForceCache){
					currentInertialForce += Mathf.Abs(inertialForceCache)/3;
				}
				else{
					currentInertialForce = inertialForceCache;
					inertialForceCache *= -0.8f;
				}
			}
			else {
				inertialForceCache = 0f;
				currentInertialForce = 0f;
			}
		}
		float ZRotAngle = 0f;
		// Full MaxForce bends the beak to -40 degrees, half of it to -20.
		float XRotAngle = (force + currentInertialForce)/ MonoSingleton<GameData>.Instance.MaxForce * -40f;
		// Above ChangeFovForce, random jitter grows linearly to ±XShakeMulti at MaxForce.
		if(force > MonoSingleton<GameData>.Instance.ChangeFovForce){
			float shakeValue = (force - MonoSingleton<GameData>.Instance.ChangeFovForce)
				/(MonoSingleton<GameData>.Instance.MaxForce - MonoSingleton<GameData>.Instance.ChangeFovForce)
					*MonoSingleton<GameData>.Instance.XShakeMulti;
			float shakeXValue = UnityEngine.Random.Range(-shakeValue,shakeValue);
			float shakeZValue = UnityEngine.Random.Range(-shakeValue,shakeValue);
			ZRotAngle = shakeZValue;
			XRotAngle += shakeXValue;
		}
		ShapeByRot(XRotAngle, ZRotAngle);
		
		// View angle is 60 plus the force beyond ChangeFovForce times ChangeFovMulti, never below
		// 60, and the extra is 1.5 times as large during greatFlash.
		float addFovvalue = (force - MonoSingleton<GameData>.Instance.ChangeFovForce) * MonoSingleton<GameData>.Instance.ChangeFovMulti;
		if(addFovvalue < 0){
			addFovvalue =0;
		}
		var flashAnimState = BallAnim.GetCurrentAnimatorStateInfo(ShaderAnimLayer);
		if(flashAnimState.IsName("greatFlash")){
			addFovvalue *= 1.5f;
		}
		addFovvalue += 60f;
		MonoSingleton<CameraControll>.Instance.SetTargetFov(addFovvalue);
	}

	void RunUpdate(){
		if (Input.GetMouseButtonDown(0)) {
			if(!IsTouchedGUIObjects()){
				BallAnim.SetTrigger("extend");
				// A tap cancels a power shot: the effect stops and solid collisions return.
				if(PowerPS.isPlaying){
					PowerPS.Stop(true);
					ballRigidBody.GetComponent<Collider>().isTrigger = false;
				}
				RaycastHit info;
				var hasValue = TryFindTouchPoint (out info);
				if (hasValue) {
					if (info.collider.gameObject.layer == LayerMask.NameToLayer("Wood")) {
						HitOnWood(info);
					} else if (info.collider.gameObject.layer == LayerMask.NameToLayer("Stone")) {
						HitOnStone(info);
						
					} else if (info.collider.gameObject.layer == LayerMask.NameToLayer("DeadZone")) {
						HitOnDeadZone(info);
					} else if(info.collider.gameObject.layer == LayerMask.NameToLayer("Crate")){
						HitOnCrate(info);
					}
				} else {
					// Nothing on the listed layers ahead, so the beak pulls back.
					BallAnim.SetTrigger("retract");
				}
			}
			
		}
		if(ballRigidBody.velocity.y <= - 0.01f && PowerPS.isPlaying){
			Debug.Log("velocity y is " + ballRigidBody.velocity.y);
			PowerPS.Stop(true);
			ballRigidBody.GetComponent<Collider>().isTrigger = false;
		}
		//jump高度记录
		var h = (transform.position.y - 4)/(MonoSingleton<GameData>.Instance.EndRingRoot.transform.position.y - 4);
		// With the ring at y 104 and the player at y 54, progress is (54 - 4) / (104 - 4) = 0.5,
		// clamped to 0..1.
		if (h < 0) {
			h = 0;
		}
		if (h > 1) {
			h = 1;
		}
		Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshProgress, h);

		// This object follows the skin's height, and its z keeps the same offset from StartPos
		// that the skin has from its start.
		Vector3 SkinPos= SkinRoot.transform.position;
		
		Vector3 curPos = transform.position;
		curPos.y = SkinPos.y;
		curPos.z = StartPos.z + SkinPos.z - BallStartPos.z;
		
		transform.position = curPos;

		// Spin is YRotateCache degrees per second about local x.
		if(YRotateCache > 0.01f){
			SkinRoot.transform.Rotate(new Vector3(YRotateCache * Time.deltaTime,0,0));
		}

	}
	void HitOnWood(RaycastHit info){
		CreateHole (info);
		MonoSingleton<SoundManager>.Instance.PlaySound("hiton");
		float velocityY = Mathf.Abs(ballRigidBody.velocity.y);
		int eachHitScore = 0;
		// Slow impacts chain combos: with PerfectScore 10, the third perfect in a row scores 30.
		// Great hits reset the combo, and faster hits score 0 and leave the combo unchanged.
		if (velocityY < MonoSingleton<GameData>.Instance.PerfectSpeed) {
			currentPerfectCombo ++;
			eachHitScore = MonoSingleton<GameData>.Instance.PerfectScore * currentPerfectCombo;
			Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UIShowGradeText,2,currentPerfectCombo);
		} else if (velocityY < MonoSingleton<GameData>.Instance.GreatSpeed) {
			currentPerfectCombo = 0;
			eachHitScore = MonoSingleton<GameData>.Instance.GreatScore;
			Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UIShowGradeText,1,0);
		}
		// The shown score starts from the old total so Update counts up to the new one.
		showScore = currentScore;
		currentScore += eachHitScore;
		Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UIRefreshGainedScore,eachHitScore);
		if(currentScore >  MonoSingleton<PlayerData> .Instance.GetBestScore()){
			MonoSingleton<PlayerData>.Instance.SetBestScore(currentScore);
			MonoSingleton<MyGameManager>.Instance.OnBestScore();
			Singleton<MessageCenter>.Instance.SendNotification (UINotificationDefine.UIRefreshBestScore, currentScore);
		}
		// A bullseye enters greatFlash, which the next release reads as a power shot.
		if(info.collider.name.Equals("bullseye")){
			BallAnim.SetTrigger("greatFlash");
			PowerNoMovePS.Play();
		}
		SkinRoot.transform.parent = transform;
		// Impact speed sets the first spring-back swing: falling at 10 gives 3, capped at
		// MaxInterialForce.
		inertialForceCache = Mathf.Abs(ballRigidBody.velocity.y) * 0.3f;
		if(inertialForceCache > MonoSingleton<GameData>.Instance.MaxInterialForce){
			inertialForceCache = MonoSingleton<GameData>.Instance.MaxInterialForce;
		}
		
		// The press that made this hit becomes the drag origin, since AddForceUpdate runs later
		// this frame with the button still down.
		TouchePositionCache = Input.mousePosition;
		
		startBeakTransCache = BeakTrans.position;
		ballstate = BallState.BallState_AddForce;
		// Zero velocity with gravity off pins the ball to the wood.
		ballRigidBody.velocity = Vector3.zero;
		ballRigidBody.useGravity = false;
	}

	void HitOnStone(RaycastHit info){
		// Stone only bounces the beak: an effect at the player's height, a retract, and velocity
		// zeroed while gravity stays on, so the ball falls from rest.
		MonoSingleton<SoundManager>.Instance.PlaySound("hit");
		MonoSingleton<VibrationManager>.Instance.StartVibrator(100,100);
		Vector3 hitPos = MonoSingleton<GameData>.Instance.HitFailPSRoot.transform.position;
		hitPos.y = transform.position.y;
		MonoSingleton<GameData>.Instance.HitFailPSRoot.transform.position = hitPos;
		ParticleSystem HitFailPs = MonoSingleton<GameData>.Instance.HitFailPSRoot.GetComponent<ParticleSystem>();
		HitFailPs.Stop();
		HitFailPs.Play();



		BallAnim.SetTrigger("retract");
		ballRigidBody.velocity = Vector3.zero;
	}

	void HitOnDeadZone(RaycastHit info){
		
		MonoSingleton<SoundManager>.Instance.PlaySound("hit");
		MonoSingleton<VibrationManager>.Instance.StartVibrator(150,150);
		Vector3 hitPos = MonoSingleton<GameData>.Instance.HitFailPSRoot.transform.position;
		hitPos.y = transform.position.y;
		MonoSingleton<GameData>.Instance.HitFailPSRoot.transform.position = hitPos;
		ParticleSystem HitFailPs = MonoSingleton<GameData>.Instance.HitFailPSRoot.GetComponent<ParticleSystem>();
		HitFailPs.Stop();
		HitFailPs.Play();
		

		// The dead animation plays, the camera stops following, and the level fails through
		// OnGameFail.
		BallAnim.SetBool("dead", true);

		MonoSingleton<CameraControll>.Instance.StopFollow();
		OnGameFail();
	}

	void HitOnCrate(RaycastHit info){
		MonoSingleton<SoundManager>.Instance.PlaySound("broken");
		// The Crate component is looked up on the hit collider's parent, not on the collider
		// itself.
		Crate crate = info.collider.gameObject.transform.parent.transform.GetComponent<Crate>();
		crate.OnBeakHit ();
		BallAnim.SetTrigger("retract");
	}
}
