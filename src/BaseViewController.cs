/*
 * Base for ViewManager screens: lifecycle hooks are empty virtuals to override, except the
 * close-animation hook, which calls ViewManager.HideView.
 */
using UnityEngine;

public class BaseViewController : MonoBehaviour {
	public bool isFenceInView;

	[HideInInspector]
	static BaseViewController singleton;

	protected virtual void Awake ()
	{

	}

	public virtual void Init()
	{

	}

	public virtual void Show()
	{

	}

	public virtual void Show( object parameter)
	{
		
	}

	public virtual void Hide()
	{

	}

	public virtual void onFinishOpenAnimation()
	{
	}

	public virtual void onFinishCloseAnimation()
	{
		SingletonMono<ViewManager>.instance.HideView();
	}
}
