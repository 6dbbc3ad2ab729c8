/*
 * Fades the alpha of one or more PackedSprites along keyframes fed to a ScalarInterpolator.
 * StartAction builds the interpolator, collects the target sprites and applies the first
 * keyframe's alpha. UpdateAction then samples the curve with time counted from the action's own
 * start, and finishes once that time passes the last keyframe.
 */
using UnityEngine;
using System.Collections.Generic;

public class ASActionFadeSprite : ASActionBase 
{
	public ScalarInterpolator_point[] m_AlphaAnimation;
	private ScalarInterpolator m_Interpolator = new ScalarInterpolator();
	public float m_TimeMultipl = 1.0f;

	public PackedSprite m_SpriteToManipulate;
	public ASActionObjectServer m_SpriteToManipulate_server;

	public Transform m_SpritesToManipulateParent;
	private List<PackedSprite> m_SpritesToManipulate = new List<PackedSprite>(2);
	private float m_CurrTime = 0.0f;
	private float m_AnimTime = 0.0f;
	public bool m_EnableSprRendOnStart;
	public bool m_DisableSprRendOnStart;

	// methods
	
	//---------------------------------------------
	protected override void StartAction(float time_since_anim_start)
	{
		base.StartAction(time_since_anim_start);
		
		// Every keyframe time is scaled by m_TimeMultipl; a point at t = 0.5 with a multiplier of
		// 2 lands at 1.0 seconds.
		for (int i = 0; i < m_AlphaAnimation.Length; i++)
		{
			m_Interpolator.AddPoint(m_AlphaAnimation[i].val, m_AlphaAnimation[i].t * m_TimeMultipl);
		}
		// The end of the fade is taken from the last array entry, so keyframes are expected in
		// rising time order.
		m_AnimTime = m_AlphaAnimation[m_AlphaAnimation.Length-1].t * m_TimeMultipl;

		// The server is consulted only when no sprite was assigned directly.
		if (m_SpriteToManipulate == null && m_SpriteToManipulate_server != null)
			m_SpriteToManipulate = m_SpriteToManipulate_server.ServedSprite;
		if (m_SpriteToManipulate != null)
			m_SpritesToManipulate.Add(m_SpriteToManipulate);

		if (m_SpritesToManipulateParent != null)
		{
			// GetComponentsInChildren also returns a PackedSprite on the parent itself, so the
			// parent's sprite is faded too.
			Component[] pss = m_SpritesToManipulateParent.GetComponentsInChildren(typeof(PackedSprite));
			for (int i = 0; i < pss.Length; i++)
				m_SpritesToManipulate.Add((PackedSprite)pss[i]);
		}

		if (m_EnableSprRendOnStart)
		{
			for (int i = 0; i < m_SpritesToManipulate.Count; i++)
				m_SpritesToManipulate[i].renderer.enabled = true;
		}

		// first one too
		SetAlpha(m_AlphaAnimation[0].val);
	}
	//---------------------------------------------
	public override void UpdateAction(float delta_time, float time_since_anim_start)
	{
		m_CurrTime += delta_time;

		SetAlpha(m_Interpolator.GetPoint(m_CurrTime));

		// The check is strictly greater, so the frame that lands exactly on the end time does not
		// finish the action.
		if (m_CurrTime > m_AnimTime)
		{
			// Despite its name, this flag hides the renderers when the fade ends.
			if (m_DisableSprRendOnStart)
			{
				for (int i = 0; i < m_SpritesToManipulate.Count; i++)
					m_SpritesToManipulate[i].renderer.enabled = false;
			}

			FinishAction(time_since_anim_start);
		}
	}
	//---------------------------------------------
	void SetAlpha(float alpha)
	{
		for (int i = 0; i < m_SpritesToManipulate.Count; i++)
		{
			Color c = m_SpritesToManipulate[i].Color;
			c.a = alpha;
			m_SpritesToManipulate[i].Color = c;
		}
	}
}
