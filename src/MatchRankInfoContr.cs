/*
 * Forwards write-only properties straight to the NGUI widgets of one ranking row, so each
 * assignment updates the display at once.
 */
using UnityEngine;

public class MatchRankInfoContr : MonoBehaviour {
	public UILabel ranking;
	public UILabel name;
	public UILabel signature;
	public UISprite headSprite;
	public UITexture headTexture;
	public UILabel costLabel;
	public UIButton challengeBtn;
	public GameObject headBG;
	
	public string Ranking {
		set {
			ranking.text = value;
		}
	}
	
	public string Name {
		set {
			name.text = value;
		}
	}
	
	public string Signature {
		set {
			signature.text = value;
		}
	}
	
	public string HeadSprite {
		set {
			headSprite.spriteName = value;
		}
	}
	
	public Texture HeadTexture {
		set {
			headTexture.mainTexture = value;
		}
	}

	/// <summary>
	/// Shows or hides the cost label's parent and the challenge button together.
	/// </summary>
	public bool challengeVisible {
		set {
			costLabel.transform.parent.gameObject.SetActive(value);
			challengeBtn.gameObject.SetActive(value);
		}
	}

	public int Cost {
		set {
			costLabel.text = System.Convert.ToString(value);
		}
	}

	/// <summary>
	/// Each assignment adds a handler to onClick rather than replacing the earlier ones.
	/// </summary>
	public EventDelegate ChallengeCallback {
		set {
			EventDelegate.Add(challengeBtn.onClick, value);
		}
	}
	
}
