/*
 * Plays a button node's animation group in two passes and drives a 3D look panel.
 * OnClickStartAnimation subscribes to the child msLook3dTween's arrive and final-close events,
 * then activates the look; the handlers show or hide the pin objects and unsubscribe.
 * StartAnimation resolves the node by uid on its first call and plays the group at speedClose
 * while bClose is true. OnAnimationEnd flips bClose and replays the group once at default speed.
 */
using UnityEngine;
using NodeAnimation = syvelin.Eden.NodeAnimation;
using static syvelin.Eden.SceneGraph;


public class msLinkAnimationTween : MonoBehaviour 
{
	public GameObject pinInOnArrive;
	public GameObject pinOutOnClose;
	/// <summary>
	/// Used only for the first pass; the replay in OnAnimationEnd passes no speed.
	/// </summary>
	public int speedClose = 200;
	string m_uidButton;
	NodeAnimation.Animator m_nodeAnimator;
	Base m_nodeButton;
	bool bClose = true;		
	
	msLook3dTween msShowLook;
	
	public void OnClickStartAnimation()
	{
		if (msShowLook == null)
			msShowLook = (msLook3dTween)gameObject.GetComponentInChildren(typeof(msLook3dTween));
		
		// While the look is already active a click does nothing, so the listeners are not added
		// twice.
		if (!msShowLook.isLookActivated)
		{
			msShowLook.onLookArrive.AddListener(OnLookArrive);
			msShowLook.onLookFinishClose.AddListener(OnLookFinalClose);
						
			msShowLook.ActivateLook3d();
		}
	}
	
	public void StartAnimation()
	{
		if(m_nodeButton == null)
		{
			//Animation End
			if(m_nodeAnimator != null)
			{
				NodeAnimation.AnimationGroup ag = m_nodeAnimator.FindAnimationGroup(m_uidButton);	
				if(ag != null)
				{
					ag.LinkOnAnimationEnd(this, OnAnimationEnd);	
				}
			}
			
			string uidObj = "";
			
			 // The uid comes from a parent found by the name msButton when one exists, otherwise
			 // from this GameObject.
			 GameObject msObject3DButton = msObject.FindParentWithName("msButton", gameObject);
			if (msObject3DButton != null)
			{
				uidObj = GetNodeButton(msObject3DButton);
			}
			else
			{
				uidObj = GetNodeButton(gameObject);
			}

			m_uidButton = uidObj;
			m_nodeButton = estusInstance.instance.scene.FindNodeByUid(uidObj);
		}
		
		if (bClose)
		{
			m_nodeButton.PlayAnimationGroup(m_uidButton, speedClose);
		}
	}

    public void OnClickStopAnimation()
    {
        if (m_nodeButton != null)
            m_nodeButton.StopAnimationGroup(m_uidButton);
    }
	
	void OnLookArrive(GameObject go)
	{
		if (!msShowLook.isLookActivated)
		{
			msShowLook.RemoveListenerOnLookArrive(OnLookArrive);
		}
		else
		{
			if (pinInOnArrive != null)
				pinInOnArrive.SetActive(true);

			msShowLook.RemoveListenerOnLookArrive(OnLookArrive);
		}
	}
	
	void OnLookFinalClose(GameObject go)
	{
		if (pinOutOnClose != null)
			pinOutOnClose.SetActive(false);

		msShowLook.RemoveListenerOnLookArrive(OnLookFinalClose);
	}
	
	void OnAnimationEnd(syvelin.Eden.NodeAnimation.AnimationGroup ag)
	{
		ag.UnlinkOnAnimationEnd(this);
		
		if (bClose)
		{
			bClose = false;
			m_nodeButton.PlayAnimationGroup(m_uidButton);	
		}
		else
		{
			bClose = true;
		}
	}
	
	string GetNodeButton (GameObject go)
	{
		string nodeButton = "";
		
		// botonServicio's uid wins over button's; an empty string is returned when no node is
		// found or neither is set.
		syvelin.Unity.msNodeFull nf3d = estusInstance.instance.scene.FindNodeFullByGameObject(go);
		if (nf3d != null)
		{
			if (nf3d.botonServicio != null)
				nodeButton = nf3d.botonServicio.uid;
			else if (nf3d.button != null)
				nodeButton = nf3d.button.uid;
		}
		
		return nodeButton;
	}
}
