/*
 * Plays a 3D object's animation group in two passes. StartAnimation resolves the scene node once,
 * from the entity uid on an msAnimationClips component of the msObject3D parent, and plays at
 * speedClose while bClose is true. OnAnimationEnd toggles bClose and replays once at default
 * speed.
 */
using UnityEngine;

using NodeAnimation = syvelin.Eden.NodeAnimation;
using static syvelin.Eden.SceneGraph;


public class msObject3DAnimationTween : MonoBehaviour {
	
	public int speedClose = 200;
	string m_uidObject;
	NodeAnimation.Animator m_nodeAnimator;
	Base m_node;
	bool bClose = true;	
	
	public void StartAnimation()
	{
		if(m_node == null)
		{
			//Animation End
			if(m_nodeAnimator != null)
			{
				NodeAnimation.AnimationGroup ag = m_nodeAnimator.FindAnimationGroup(m_uidObject);	
				if(ag != null)
				{
					ag.LinkOnAnimationEnd(this, OnAnimationEnd);	
				}
			}
			
			// Kept as the node uid when no msObject3D parent is found; m_uidObject is only set
			// when that parent's animationGroup is non-null.
			string uidObj = "uk19662805eea231b81c12ca89e11286d8";
			GameObject go3d = gameObject;
			
			GameObject msObject3D = msObject.FindParentWithName("msObject3D", go3d);
			if (msObject3D != null)
			{
				uidObj = msObject3D.GetComponent<msAnimationClips>().entityUid;
				if (msObject3D.GetComponent<msAnimationClips>().animationGroup != null)
				{
					m_uidObject = msObject3D.GetComponent<msAnimationClips>().entityUid;	
				}
			}
			
			m_node = estusInstance.instance.scene.FindNodeByUid(uidObj);
		}
		
		if (bClose)
		{	
			m_node.PlayAnimationGroup(m_uidObject, speedClose);
		}
	}
	
	void OnAnimationEnd(syvelin.Eden.NodeAnimation.AnimationGroup ag)
	{
		ag.UnlinkOnAnimationEnd(this);
		
		if (bClose)
		{
			bClose = false;
			m_node.PlayAnimationGroup(m_uidObject);	
		}
		else
		{
			bClose = true;
		}
		
	}
}
