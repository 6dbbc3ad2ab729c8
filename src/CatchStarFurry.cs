/*
 * A furry the player launches with a press or a drag; once launched it flies along +z and is
 * destroyed past z 6. CatchStarFurryManager is told of the launch and the exit, freeing its spot
 * and spawning a replacement. Colliding stars raise its collected-star count, and a furry that
 * leaves with none resets the generator's combo.
 */
using UnityEngine;

public class CatchStarFurry : IClickableObject
{
    private const float c_Speed = 15.0f;

    private enum EState { Idle, Flying}
    private EState m_State = EState.Idle;

    public BrickAnimManager m_AnimManager;

    public BricksBrick.EBrickTypes m_BrickType = BricksBrick.EBrickTypes.GREEN;

    private int m_NumCollectedStars = 0;

	public override void Start()
	{
        base.Start();

        m_ReactOnlyToClicks = false;

        m_AnimManager.Initialize(CannonBase.EShootOrientation.TOP, null);

        AlphaFadeSprite alpha_sprite = (AlphaFadeSprite)GetComponent(typeof(AlphaFadeSprite));
        alpha_sprite.FadeInAlpha(false);
    }

    /// <summary>
    /// Only the first touch while idle launches the furry and clears report_touch; later touches
    /// still return true but change nothing.
    /// </summary>
    public override bool HandleMouseDown(TDClickManager.CTouch touch_info)
    {
        if (m_State == EState.Idle)
        {
            touch_info.report_touch = false;

            m_State = EState.Flying;
            m_AnimManager.StartMovingAnimWithCallback();
            CatchStarFurryManager.m_Singleton.OnFurryLaunched(this); 
        }
        return true;
    }

    public override bool HandleMouseDrag(TDClickManager.CTouch touch_info)
    {
        if (m_State == EState.Idle)
        {
            touch_info.report_touch = false;

            m_State = EState.Flying;
            m_AnimManager.StartMovingAnimWithCallback();
            CatchStarFurryManager.m_Singleton.OnFurryLaunched(this); 
        }
        return true;
    }


    void Update()
    {
        if (m_State == EState.Flying)
        {
            UpdateFlying();
        }
    }

    private void UpdateFlying()
    {
        // At 15 units per second and 60 frames per second that is 0.25 units a frame.
        float move_dist = c_Speed * Time.deltaTime;

        Vector3 pos = transform.position;
        pos.z += move_dist;

        transform.position = pos;

        if (pos.z > 6.0f)
        {
            CatchStarFurryManager.m_Singleton.OnFurryReachedBorder(this);
            // A furry that caught no stars on its flight ends the combo.
            if (m_NumCollectedStars == 0)
                CatchStarStarsGenerator.m_Singleton.OnComboLost();
            Destroy(gameObject);
        }
    }

    public void OnStarCollected()
    {
        m_NumCollectedStars++;
    }

    public int GetNumCollectedStars()
    {
        return m_NumCollectedStars;
    }
}
