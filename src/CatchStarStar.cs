/*
 * A star that crosses one lane sideways and is collected by a furry of the same type. Initialize
 * picks a random lane, scales speed and size by difficulty and starts the star just outside one
 * boundary. Passing the far boundary reports to CatchStarStarsGenerator and destroys the star. A
 * collection reports the furry's star count and waits for the particle effect to end before
 * destroying.
 */
using UnityEngine;

public class CatchStarStar : MonoBehaviour
{
    private enum EState { MovingLeft, MovingRight, WaitingForParticles}

    private float m_Speed;

    private int m_LaneIdx;
    private EState m_State = EState.MovingLeft;

    public ParticleSystem m_DestroyEffect;

    public PackedSprite m_Sprite;

    public BricksBrick.EBrickTypes m_Tpe = BricksBrick.EBrickTypes.GREEN;

    private int m_Difficulty = 1;

    void Start()
    {

    }

    public void Initialize(float speed, int difficulty)
    {
        // Each difficulty step above 1 adds half the base speed: speed 3 at difficulty 3 gives 3 +
        // 3 × 2 × 0.5 = 6.
        m_Speed = speed + speed * (difficulty - 1) * 0.5f;
        m_Difficulty = difficulty;

        m_LaneIdx = Random.Range(0, CatchStarLaneManager.m_Singleton.NumLanes);

        Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

        Vector3 scale = transform.localScale;

        // Each difficulty step shrinks the star by 15%: difficulty 3 gives 0.7 of its prefab
        // scale.
        transform.localScale = scale * (1.0f - 0.15f *(difficulty - 1));

        // Even lanes start 1 unit past the right boundary and move left; odd lanes start 1 unit
        // before the left boundary and move right. y stays 0.
        if (m_LaneIdx % 2 == 0)
        {
            m_State = EState.MovingLeft;
            pos.x = CatchStarLaneManager.m_Singleton.BoundaryMaxX + 1.0f;
        }
        else
        {
            m_State = EState.MovingRight;
            pos.x = CatchStarLaneManager.m_Singleton.BoundaryMinX - 1.0f;
        }

        pos.z = CatchStarLaneManager.m_Singleton.GetLanePosZ(m_LaneIdx);

        transform.position = pos;
    }

    public void SetSpeed(float speed)
    {
        m_Speed = speed;
    }

    void Update()
    {
        if (m_State == EState.MovingLeft)
        {
            UpdateMovingLeft();
        }
        else if (m_State == EState.MovingRight)
		{
            UpdateMovingRight();
        }
        else if (m_State == EState.WaitingForParticles)
        {
            UpdateWaitingForParticles();
        }
    }

    private void UpdateMovingLeft()
    {
        float move_dist = -m_Speed * Time.deltaTime;

        Vector3 pos = transform.position;
        float new_pos_x = pos.x + move_dist;

        if (new_pos_x < CatchStarLaneManager.m_Singleton.BoundaryMinX)
        {
            CatchStarStarsGenerator.m_Singleton.OnStarOutOfBoudaries(this);
            Destroy(gameObject);
        }

        pos.x = new_pos_x;

        transform.position = pos;
    }

    private void UpdateMovingRight()
	{
        float move_dist = m_Speed * Time.deltaTime;

        Vector3 pos = transform.position;
        float new_pos_x = pos.x + move_dist;

        if (new_pos_x > CatchStarLaneManager.m_Singleton.BoundaryMaxX)
        {
            CatchStarStarsGenerator.m_Singleton.OnStarOutOfBoudaries(this);
            Destroy(gameObject);
        }

        pos.x = new_pos_x;

        transform.position = pos;

    }

    private void UpdateWaitingForParticles()
    {
        if (m_DestroyEffect.isPlaying == false)
            Destroy(gameObject);
    }

    /// <summary>
    /// The furry counts the star first, so the combo index passed on includes this star: a furry's
    /// first star gives 1. The new state then ignores further triggers while the sprite is hidden
    /// and the particles play.
    /// </summary>
    public void OnTriggerEnter(Collider collider)
    {
        if (m_State == EState.WaitingForParticles)
            return;

        CatchStarFurry collided_furry = (CatchStarFurry)collider.gameObject.GetComponent(typeof(CatchStarFurry));
        if (collided_furry == null)
            return;

        if (collided_furry.m_BrickType != m_Tpe)
            return;

        collided_furry.OnStarCollected();

        CatchStarStarsGenerator.m_Singleton.OnStarCollected(this, collided_furry.GetNumCollectedStars(), m_Difficulty);

        m_Sprite.renderer.enabled = false;
        m_DestroyEffect.Play();
        m_State = EState.WaitingForParticles;
    }
}
