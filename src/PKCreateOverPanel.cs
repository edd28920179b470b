/*
 * Shows the result after the player records their own challenge score. Create stores the scores
 * and runs Init, which shows the player's info, plays the transcript animation, sends the
 * create-over request and hooks up the return button. The count-up starts after the animation
 * rather than after the server reply. The reply is only logged, or shown as an error tip on
 * failure.
 */
using System.Collections;
using UnityEngine;
using MiniJson;

public class PKCreateOverPanel : MonoBehaviour 
{
		private const string PANEL_PATH = "PK/PKCreateOverPanel";

		public UISprite headSpr;
		public UITexture headPic;
		public GameObject headBG;
		public UILabel nickname;
		public UILabel scoreParent;
		public UILabel score;
		public UpScheduleContr upSchedule;
		public UIButton resBtn;
		public UIButton shareBtn;

		/// <summary>
		/// 过场动画
		/// </summary>
		public UnityEngine.Animation transcriptAni;
		public ScrollAddScoreFactor addFactor;
		public UILabel maxComboNumLb;
		private int scoreValue_;
		private int gameScore_;//总游戏分数
		private int comboScore_;//加成后的分数

		private	GameType type_;
		
		private float totalTime = 1.5f;
		private int defaultSectionNum = 50;//最多50段

		public static PKCreateOverPanel Create(int gameScore, GameType type, int comboScore = 0)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
			PKCreateOverPanel panel = go.GetComponent<PKCreateOverPanel>();
			panel.gameScore_ = gameScore;
			panel.comboScore_ = comboScore;
			panel.scoreValue_ = gameScore + comboScore;
			panel.type_ = type;
			panel.Init();
			return panel;
		}

		private UIComponent component_;

		void Init () 
		{
			component_ = gameObject.GetComponent<UIComponent>();
			component_.AddEventListener("End", (GameObject go)=>{
				AdSDK.Instance().CloseBannerAd(null,null);
			}, GetInstanceID().ToString());
			AdSDK.Instance().ShowBannerAD(1, null,null);
			SetInfo();
			StartCoroutine(SetTranscriptAni());
			LinkedServer();
			EventDelegate.Add(resBtn.onClick,  new EventDelegate.Callback(OnResultBtnClick));	
			AdSDK.Instance().ShowCoverAD(1, null,null);
		}

		void SetInfo()
		{
			nickname.text = PlayerInfo.GetInstance().Name;

			Texture2D curHeadPic = PlayerInfo.GetInstance().HeadPic;
			if(curHeadPic != null)
			{
				headPic.mainTexture = curHeadPic;
				headBG.SetActive(true);
				headSpr.gameObject.SetActive(false);
			}

			scoreParent.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_score.ToString());
			// For FlyBird the score label keeps its prefab text until the count-up starts from 0.
			// The other types show the game score first, so the bonus count-up continues from it.
			if(type_ == GameType.FlyBird)
				maxComboNumLb.text = "飞行加成";
			else if( type_ == GameType.Ballute){maxComboNumLb.text = "气球加成";score.text = string.Empty + gameScore_;}
			else {maxComboNumLb.text = "地鼠加成";score.text = string.Empty + gameScore_;}
			upSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar, PlayerInfo.GetInstance().PkStarSum);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin",null);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1",null);
		}

		/// <summary>
		/// Waits for the full length of the first clip before playing the closing clip and starting
		/// the count.
		/// </summary>
		IEnumerator SetTranscriptAni()
		{
			transcriptAni.Play("DekaronTranscript");
			yield return new WaitForSeconds(transcriptAni["DekaronTranscript"].length);
			transcriptAni.Play("DekaronTranscriptOver");
			if(type_ == GameType.FlyBird) StartCoroutine(PlayScoreJump());
			else StartCoroutine(PlayComboScoreJump());
		}

		/// <summary>
		/// Uses the same step rules as the challenge panel but without the opening waits. For
		/// example, a total of 1200 gives 1.5/1200 = 0.00125 s, which is below a frame, so the
		/// count uses steps of (int)(1200*0.05/1.5) = 40 every 0.05 s, 30 steps in all.
		/// </summary>
		IEnumerator PlayScoreJump()
		{
			if(scoreValue_ == 0)
			{
				score.text = scoreValue_.ToString();
				yield break;
			}
			float delayTime = totalTime / scoreValue_;
			int addNum = 0;
			if(delayTime <= Time.deltaTime)
			{
				addNum = Mathf.Max(1, (int)(scoreValue_ * 0.05f / totalTime));
				delayTime = (totalTime * addNum / scoreValue_);
			}
			else
			{
				addNum = 1;
			}
			if(addNum == 1)
			{
				delayTime = 0.02f;
			}
			for(int i = 0; i < scoreValue_; i += addNum)
			{
				score.text = string.Empty + i;
				yield return new WaitForSeconds(delayTime - Time.deltaTime);
			}
			score.text = string.Empty + scoreValue_;
		}

		IEnumerator PlayComboScoreJump()
		{
			// With no bonus, the total appears at once and the scroller jumps to its last item.
			if(comboScore_ == 0)
			{
				score.text = scoreValue_.ToString();
				addFactor.GoToItemForIndex(addFactor.itemArr.Length-1);
				yield break;
			}
			addFactor.NextItem();
			yield return new WaitForSeconds(1);
			// For example, a bonus of 260 gives 260/50 = 5. After 50 one-frame steps the label
			// shows +250, and the line after the loops sets the full 260.
			int addSc = Mathf.FloorToInt(comboScore_ / defaultSectionNum);
			if(addSc <= 1)
			{
				addSc = 1;
				for(int i = 0; i < comboScore_; i += addSc)
				{
					score.text = string.Empty + (gameScore_ + i);
					yield return 5;
				}
			}
			else
			{
				int curSc = 0;
				for(int i = 0; i < defaultSectionNum ; i ++)
				{
					curSc += addSc;
					score.text = string.Empty + (gameScore_ + curSc);
					yield return 5;
				}
			}
			score.text = string.Empty + scoreValue_;
			yield return new WaitForSeconds(0.5f);
			addFactor.NextItem();
		}

		//===请求服务器

		private void LinkedServer()
		{
			// Unlike the challenge request, only the combined score and the game type name are
			// sent.
			SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_CREATE_OVER, ReqSuccess, ReqFail);
			command.IsSendAgain = true;
			command.Add("score", scoreValue_);
			command.Add("gameType", type_.ToString());
			SocketManager.GetInstance().Send(command);
		}

		private void ReqSuccess(JsonValue json)
		{
			Debug.Log("返回的数据：" + JsonUtility.ToString(json));
		}
		
		/// <summary>
		/// With JSON present, the tip reads "code : error". A null reply shows nothing.
		/// </summary>
		private void ReqFail(JsonValue json)
		{
			string errStr = null;
			if(json != null)
			{
				errStr = json.Get("sc").GetInt() + " : " + json.Get("er").GetString();
			}
			if(errStr != null)
			{
				TopTipController.Create(errStr);	
			}
		}
		
		private void OnResultBtnClick()
		{
			RootIDCtrler.GoBackPreviousRoot();
		}

		private void OnShareBtnClick()
		{
			HelpPanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_pkSuccess.ToString()),null);
		}
}
