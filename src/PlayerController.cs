/*
 * Moves a 2D physics character from Walk, Jump and Fall calls, applying the ramped horizontal
 * speed each LateUpdate and tracking ground contact for jumps and animation. It subscribes to
 * shared game status in Start to handle death and revival, and unsubscribes in OnDestroy. On the
 * goal trigger it stores the next level, blocks further input through isOver and schedules the end
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerController : MonoBehaviour {
	public float maxSpeed = 6f;				
	public float jumpForce = 500f;

	//它不會顯示在inspector，也不會在其他物件顯示
	[HideInInspector]
	public bool lookingRight = true;		

	/// <summary>
	/// Jumps allowed before landing again; jumpNum counts them and is reset only on the frame the
	/// character becomes grounded.
	/// </summary>
	public int jumpMaxNum = 2;//最大值	
	int jumpNum;//當前值

	public Transform groundCheck;//取得一個叫做GroundCheck的物件，直在inspector設定

	bool isOver = false;
	AudioManagerBase audioManager;

	UnityEngine.Rigidbody2D rb2d;//同Rigidbody2D的遊戲物件
	Animator anim;		//對應Animator的遊戲物件

	bool isGrounded;//從ground check設定
	/// <summary>
	/// Holds the grounded state from the previous update, so landing is detected as a change rather
	/// than as a constant state.
	/// </summary>
	bool jumpOrWalk = true;//設定是跳或走的開關
	float speed = 0;//右邊是正值或加速，左邊是負值或減速

	public LayerMask whatIsGround;//取用哪一層?
	string level = string.Empty;
	void Start(){
		rb2d = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();
		GameStatus.Instance.gameStatusData.Bind(ChangeStatus); //订阅
		audioManager = transform.GetComponent<AudioManagerBase>();
		level=GameStatus.Instance.gameStatusData.GetNumberValue("level").ToString("f0");
		try {
			Firebase.Analytics.FirebaseAnalytics.LogEvent("game_play","level_num", level);
		}
		catch (System.Exception) {
		
		}
	}

	void OnDestroy(){ //取消訂閱
		GameStatus.Instance.gameStatusData.Unbind(ChangeStatus);
	}


	void OnCollisionEnter2D(Collision2D collision2D){
		// Hard impacts above 20 units per second of relative speed leave a silent cloud.
		if (collision2D.relativeVelocity.magnitude>20){
			CreateCloud(false);				
		}
	}
	protected void OnTriggerEnter2D(Collider2D collider){
		if (isOver){
			return;
		}
		if (collider.tag=="Enemy"){
		}
		else if (collider.tag=="Over"){
			double nlevel=GameStatus.Instance.gameStatusData.GetNumberValue ("level");
			nlevel+=1;
			// Example: at level 3, nlevel is 4, key level3 is set to 1 to mark it cleared, and
			// level becomes 4 before saving.
			EncryptionManager.SetDouble("level"+(nlevel-1), 1);//設定是哪一關
			EncryptionManager.SetDouble("level", nlevel); //設定關卡值
			EncryptionManager.Save(); //儲存
			GameStatus.Instance.gameStatusData.SetNumberValue("level", nlevel); //每過一關，設定關卡+1

			// Reaching maxLevel takes the final path, which waits 5.5 seconds instead of 0.5
			// before showing the end layer.
			if (nlevel>=GameStatus.Instance.maxLevel){
				GameObject go= GameObject.Find("Fly");
				if (go!=null){
					go.GetComponent<GetFly>().Get();
				}
				Timer.Instance.DelayInvoke(5.5f, ()=>{
					UIController.Instance.Push("OverLayerEx2");
				});
			}
			else{
				Timer.Instance.DelayInvoke(0.5f, ()=>{
					UIController.Instance.Push("OverLayerEx");
				});
			}

			isOver=true;
		}else if (collider.tag=="ReliveTarget"){//複活
		}
	}

	private void ChangeStatus(DataBase data)
	{
		// Skips the callback fired at bind time and reacts only when PlayerStatus is among the
		// changed keys.
		if (!data.initBind){
			if (data.ChangeDic.ContainsKey("PlayerStatus")){
				if (data.GetNumberValue("PlayerStatus")==0){
					CreateCloud(false);
					audioManager.play();
					gameObject.SetActive(false);
					Timer.Instance.DelayInvoke(0.8f, ()=>{
							UIController.Instance.Push("OverLayer");
					});
					int dieNum=(int)GameStatus.Instance.gameStatusData.GetNumberValue("dieNum"); //當死亡8次後?的互動
					// The ad shows when the stored count is 0, 8, 16 and so on, counted before the
					// increment.
					if (dieNum%8==0){
						ADManager.Instance.ShowIntersitialAd();
					}
					dieNum++;
					GameStatus.Instance.gameStatusData.SetNumberValue("dieNum", dieNum);
					try {
						Firebase.Analytics.FirebaseAnalytics.LogEvent("game_play","die_level",level); //統計
					}
					catch (System.Exception) {
					
					}
				}else if (data.GetNumberValue("PlayerStatus")==1){ //複活情境
					// Revival moves the character to the target, reactivates it and clears both
					// velocity and speed, so no momentum carries over.
					transform.position=GameStatus.Instance.target.position; //開放物件
					gameObject.SetActive(true);
					rb2d.velocity = new Vector2(0, 0);
					speed=0;
				}
			}
		}
	}

	void CreateCloud(bool play=true){
		GameObjManager.Instance.GetGameObj("Prefabs/Cloud",transform.position, transform.rotation, transform.parent,false).GetComponent<DestroyCloud>().Init(play);//這是移動時放置的功能

	}
	public void Walk(float hor){ //做左右或跳躍，最不同的只差Vector2的方向
		if (isOver){
			hor=0;
			isMove=false;
		}
		if (hor>0){//遊戲物件左右移動的動作都在這裡
			// Pressing the opposite direction first drops speed to zero, so turning never
			// decelerates through the old direction.
			if (speed<0){
				speed=0;
			}
			// Speed rises 3 per second, so from 0 it reaches the cap of 1 in about a third of a
			// second.
			speed+=Time.deltaTime*3;//加速，每秒3，最大值為1
			if (speed>1){
				speed=1;
			}
			isMove=true;
		}else if (hor<0){
			if (speed>0){
				speed=0;
			}
			speed-=Time.deltaTime*3;//減速，每秒3，最小值為-1
			if (speed<-1){
				speed=-1;
			}
			isMove=true;
		}else{
			isMove=false;
		}
	}

	public void Jump(){ //跳躍的動作
		if (isOver){
			return;
		}
		if (jumpNum<jumpMaxNum){
			// Zeroing vertical velocity first gives every jump the same height, whether the body
			// was rising or falling.
			rb2d.velocity=new Vector2(rb2d.velocity.x, 0);
			rb2d.AddForce(new Vector2(0, jumpForce));
			CreateCloud();
			jumpNum++;
		}
	}
	public void Fall(){ //下墜
		if (isOver){
			return;
		}
		if (!isGrounded){
			rb2d.velocity=new Vector2(rb2d.velocity.x, 0);
			rb2d.AddForce(new Vector2(0, -jumpForce));
			CreateCloud();
		}
	}

	bool isMove;
	void UpdatePosition(){
		if (!isMove){//為了放置往返時，分次給值
			if (speed>0){
				speed-=Time.deltaTime*3;//減速，每秒3，減到0為止
				if (speed<0){
					speed=0;
				}
			}else if (speed<0){
				speed+=Time.deltaTime*3;//加速，每秒3，加到0為止
				if (speed>0){
					speed=0;
				}
			}
		}

		anim.SetFloat("Speed", Mathf.Abs(speed));		//給Animaor值(不同的角色edit在的animator定義不同，在demo角色為Base Layer；side動畫機 )//將動畫與對現況的肢體圖分開，speed是正是優則有對應的動作
		float deltaTime=Time.deltaTime;//考慮到電腦效能，在郵輪的幀率不一樣，移動速度會變快，故與時間相乘，使得原系統不會受到影響
		// Capping deltaTime at 0.015 stops frame rates below about 66 per second from raising the
		// velocity further; at speed 1 and maxSpeed 6 this gives 0.09.
		if (deltaTime>0.015){
			deltaTime=0.015f;
		}
		rb2d.velocity = new Vector2 (speed*maxSpeed*deltaTime, rb2d.velocity.y); //在外部錄音時，設定拖曳前進的方向與往左拖曳(同理右)的方向與力道
		isGrounded = Physics2D.OverlapCircle(groundCheck.position, 0.05f, whatIsGround) != null;//設定的GroundCheck的座標、劃出範圍的半徑0.05、game scene計算可碰觸的螢幕物件在ground

		anim.SetBool("IsGrounded", isGrounded);		//isGrounded

		//将动作调整至与图片方向相符合
		if ((speed>0 && !lookingRight)||(speed<0 && lookingRight)){
			Flip();
		}

		//set the jump amount to zero if the player lands on the ground
		if (jumpOrWalk!=isGrounded){
			jumpOrWalk=isGrounded;
			if (jumpOrWalk){
				jumpNum=0;//設定當落地時，起跳的數值歸0
			}
		}


		if (!isGrounded) { //當未觸碰ground時
			anim.SetFloat("vSpeed", rb2d.velocity.y); //呼叫vSpeed參數，為rb2d.velocity.y
		}
	}

	//UPDATE
	void Update () {

	}

	void LateUpdate(){
		UpdatePosition();
	}

	public void Flip(){ //當切換方向時，動畫的方向也會跟著調整
		lookingRight = !lookingRight;
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}
}
