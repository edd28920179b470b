/*
 * Base behaviour for NGUI panels. In play mode it registers itself with UIManager on Awake and
 * runs an open sequence on Start. On End it unregisters, optionally plays a close animation with
 * an alpha fade, and then destroys itself. Lifecycle points are announced through a GUIEvent, so
 * other scripts can hook them by name and ID. Subclasses may override PostStart, NextFrame,
 * OnResume, End and DestroyImpl. Because ExecuteInEditMode is set, outside play mode Awake and
 * Start only reset the local position.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[ExecuteInEditMode]
[RequireComponent( typeof(UIPanel))]
public class UIComponent : MonoBehaviour 
{
	public bool isRoot = false;
	public int rootId = 0;
	public AnimationClip openAniClip = null;
	public AnimationClip closeAniClip = null;
	
	public delegate void SuspendDelegate( bool bValue );
	protected bool isClosed_ = false;
	protected bool isPermitAnim_ = true;
	
	protected GUIEvent eventCache_ = new GUIEvent();
	private SuspendDelegate suspendfunc_ = null;
	
	//create
	private static string NULL_PANEL_PATH = "GUI/NullPanel";
	public static UIComponent Create(GameObject preObj )
	{
		
		//复制
        GameObject obj = (GameObject)MonoBehaviour.Instantiate(preObj);
		obj.SetActive( true );
		return obj.GetComponent<UIComponent>();
	}
	
	public void Awake()
	{
		if ( !Application.isPlaying )
		{
			transform.localPosition = Vector3.zero;
			return ;
		}
		//公众监听请求
		eventCache_.SetGameObject( gameObject );
		// In edit mode Awake returns before this, so edit-mode instances are never pushed to the
		// UIManager.
		UIManager.GetInstance().PushUIComponent( this );
	}
	
	public void ResetEventCache()
	{
		// Replaces the whole listener table, dropping every listener registered so far.
		eventCache_ = new GUIEvent();
		eventCache_.SetGameObject( gameObject );
	}
	
	public virtual void Start()
	{
		if ( !Application.isPlaying )
		{
			transform.localPosition = Vector3.zero;
			return ;
		}
		
		// POST_START listeners run first; LoadAnim then registers the clips so the open coroutine
		// can play them by name.
		PostStart();
		//动画加载
		LoadAnim();
		//动画播放开始
		NextFrameCoroutine();
		
		// Clears any x tilt left on the panel.
		Vector3 eulerAngles = transform.localEulerAngles;
		eulerAngles.x = 0;
		transform.localEulerAngles = eulerAngles;
	}
	
	public void Suspend( bool bValue )
	{
		if( suspendfunc_ != null)
		{
			suspendfunc_(bValue);
		}
		if( bValue )
			eventCache_.TrigerEvent( "suspend_turn_on" );
		else
			eventCache_.TrigerEvent( "suspend_turn_off" );
	}

	public SuspendDelegate SuspendFunc
	{
		set
		{
			suspendfunc_ = value;
		}
		get
		{
			return suspendfunc_;
		}
	}
	
	
	
	public virtual void  PostStart()
	{
		eventCache_.TrigerEvent( GUIEvent.POST_START );
	}
	
	public void NextFrameCoroutine()
	{
		// 启动协程
		StartCoroutine(  NextFrameStep() );
	}
	
	// 下一帧图形等东东加载完表现的时候没什么问题了。
	public IEnumerator NextFrameStep() 
	{
		//初始化为0，动画才显示
		if( IsHasOpenAnim() )
        {
			// Panels start fully transparent, so no visible frame appears before the fade in from
			// 0.
			ResetPanelAlpha();
		}		
		// Yielding a plain value resumes on the next frame.
		yield return 1;
		if( IsHasOpenAnim() )
		{
			animation.Play(openAniClip.name);
			//alpha
			PlayPanelAlphaAnim(false,animation[openAniClip.name].length);
			// NextFrame fires only after the open clip's full length has elapsed.
			yield return new WaitForSeconds( animation[openAniClip.name].length ) ;
		}
		else
		{
			yield return 5; // 延时一下,等到图片加载完
		}
		NextFrame();		
	}
	
	public virtual void NextFrame()
	{
		eventCache_.TrigerEvent( GUIEvent.NEXT_FRAME );
	}
	
	public void DisableTouch()
	{
		BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>(true);
		foreach( BoxCollider col in colliders )
		{
			col.enabled = false;
		}
	}
	
	public void EnableTouch()
	{
		BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>(true);
		foreach( BoxCollider col in colliders )
		{
			col.enabled = true;
		}
	}


	public bool IsPermitAnim
	{
		get
		{
			return isPermitAnim_;
		}
		set
		{
			isPermitAnim_ = value;
		}
	}
	public bool IsHasOpenAnim()
	{
		if( !isPermitAnim_ )
			return false;
		return openAniClip != null;
	}
	public bool IsHasCloseAnim()
	{
		if( !isPermitAnim_ )
			return false;
		return closeAniClip != null;
	}
	public virtual void OnResume()
	{
		eventCache_.TrigerEvent( GUIEvent.ON_RESUME );
	}
	public virtual void End()
	{
		if ( isClosed_ )
			return ;
		
		// END listeners run while the panel is still intact and before the closed flag is set. The
		// flag makes any later call return at once.
		eventCache_.TrigerEvent( GUIEvent.END );
		
		isClosed_ = true;
		
		UIManager.GetInstance().PopUIComponent( this );
		
		// Particles are cleared immediately so they do not linger during the close animation.
		ParticleSystem[] ps = this.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem pElement in ps )
		{
			pElement.Clear();
		}
		
		if( IsHasCloseAnim() )
		{
			animation.Play(closeAniClip.name);
			PlayPanelAlphaAnim(true,animation[closeAniClip.name].length);
			StartCoroutine(DestroyUntilAnimComplete());
			// Colliders are disabled so clicks during the fade-out cannot reach the closing panel.
			DisableTouch();
		}
		else
		{
			DestroyImpl();
		}
	}
	
	public UIPanel GetPanel()
	{
		return gameObject.GetComponent<UIPanel>();
	}
	
	public void SetDepth(int curDepth)
	{
		NGUITools.AdjustDepth( gameObject, curDepth );
		GetPanel().depth = curDepth;
	}
	
	private IEnumerator DestroyUntilAnimComplete()
	{
		yield return new WaitForSeconds( animation[closeAniClip.name].length );
		DestroyImpl();
	}

    protected virtual void DestroyImpl()
    {
		eventCache_.TrigerEvent( GUIEvent.DESTROY_IMPL );
		// The panel is detached and scaled to zero so it vanishes at once, because Destroy only
		// takes effect at the end of the frame.
		transform.parent = null;
		transform.localScale = new Vector3(0,0,0);
        eventCache_.RemoveAllListener();
        Destroy(gameObject);
    }
	
	public void RemoveOpenAnimation()
	{
		openAniClip = null ;
	}
	
	public void RemoveCloseAnimation()
	{
		closeAniClip=null;
	}
	

	public void AddEventListener( string eventName, GUIEvent.FrameDelegate func, string ID )
	{
		eventCache_.AddEventListener( eventName, func, ID );
	}
	
	public void RemoveEventListener( string eventName, string ID )
	{
		eventCache_.RemoveEventListener( eventName, ID );
	}

	
	void LoadAnim()
	{
		// Root panels lose animation permission for good, so they never fade in or out.
		if ( isRoot )
		{
			IsPermitAnim = false;
		}
		
		if( IsPermitAnim )
		{
			Animation tAnim = GetComponent<Animation>();
			if ( tAnim == null )
			{
				// Clips are added under their own names so that Play(clip.name) and
				// animation[clip.name] resolve them.
				tAnim = gameObject.AddComponent("Animation") as Animation;
			}
			
			
			if( IsHasOpenAnim() )
			{
				animation.AddClip(openAniClip,openAniClip.name);
			}
			
			
			if( IsHasCloseAnim() )
			{
				animation.AddClip(closeAniClip,closeAniClip.name);
			}    		    		
			
		}
	}
	
	//------------------panel alpha animation----------------------
	void PlayPanelAlphaAnim(bool isRevert, float time)
	{
		UIPanel thisPanel = GetComponent<UIPanel>();
		// With isRevert the fade runs from 1 to 0 for closing; otherwise it runs from 0 to 1 for
		// opening, over the clip length passed in.
		int start = isRevert == true ? 1 : 0;
		int end = isRevert == true ? 0 : 1;
		thisPanel.alpha = start;		
		HOTween.To(thisPanel, time, new TweenParms().Prop("alpha",end) ).Play();	
		
		UIPanel[] childrenPanels = GetComponentsInChildren<UIPanel>();
		foreach(UIPanel childPanel in  childrenPanels)
		{
			childPanel.alpha = start;			
			HOTween.To(childPanel, time, new TweenParms().Prop("alpha",end) ).Play();
		}
	}
	
	void ResetPanelAlpha()
	{
		UIPanel thisPanel = GetComponent<UIPanel>();
		thisPanel.alpha = 0;
		
		UIPanel[] childrenPanels = GetComponentsInChildren<UIPanel>();
		foreach(UIPanel childPanel in  childrenPanels)
		{
			childPanel.alpha = 0;
		}
	}
}
