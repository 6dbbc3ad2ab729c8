/*
 * A clickable cannon that sits beside one line of the puzzle board holds a queue of bricks and
 * fires the front one into that line, or, when UNIVERSAL, into any slot or the whole board. A
 * simulation pass first records planned bricks as SimulationBrick values, and
 * InitializeAfterSimulation then turns them into brick objects parented to the cannon. Clicks are
 * not fired at once: they are cached with the cannon manager and run later through the
 * PerformCachedShot methods, which check the board before taking m_Bricks[0]. Initialize must run
 * before any collider or layout call, because it caches the BoxCollider and its baseline size.
 */
using System.Collections.Generic;
using UnityEngine;

public class CannonBase : IClickableObject
{
  /// <summary>
  /// One planned brick for this cannon; board_x and board_z are set only by the four-argument
  /// constructor.
  /// </summary>
  public struct SimulationBrick
  {
    public BricksBrick.EBrickTypes tpe;
    /// <summary>
    /// Copied through by SetSimulationBricks; nothing else in this class reads it.
    /// </summary>
    public int shoots_remaining_after;
    public int board_x;
    public int board_z;

    /// <summary>
    /// Entries made this way report slot (0, 0) because the board coordinates are zeroed.
    /// </summary>
    public SimulationBrick(BricksBrick.EBrickTypes tpe, int shoots_remaining_after)
    {
      this.tpe = tpe;
      this.shoots_remaining_after = shoots_remaining_after;
      board_x = 0;
      board_z = 0;
    }

    public SimulationBrick(BricksBrick.EBrickTypes tpe, int shoots_remaining_after, int board_x, int board_z)
    {
      this.tpe = tpe;
      this.shoots_remaining_after = shoots_remaining_after;
      this.board_x = board_x;
      this.board_z = board_z;
    }
  }

  /// <summary>
  /// The four sides fix which board edge and direction the cannon fires along; UNIVERSAL fires at
  /// slots the player chooses. COUNT is the number of orientations, not one itself.
  /// </summary>
  public enum EShootOrientation
  {
    LEFT = 0,
    RIGHT = 1,
    TOP = 2,
    BOTTOM = 3,
    UNIVERSAL = 4,
    COUNT = 5
  }

  private EShootOrientation m_ShootOrient;
  /// <summary>
  /// Live brick objects; index 0 is always the next brick to be fired, and firing removes it from
  /// the list.
  /// </summary>
  private List<BricksBrick> m_Bricks = new List<BricksBrick>(4);
  /// <summary>
  /// Planned bricks in firing order; both the side and the universal setup keep m_Bricks[0] equal
  /// to entry 0 here.
  /// </summary>
  private List<SimulationBrick> m_SimulationBricks = new List<SimulationBrick>(4);
  /// <summary>
  /// Cap read by CanStillShootInSimulation and GetNumSimulationLeftBricks; the Add methods do not
  /// enforce it.
  /// </summary>
  private int m_MaxBricksForCurrentSimulation;
  public const float m_BrickHorStartDist = 0.6f;
  public const float m_BrickHorDistNormal = 0.6f;
  public const float m_BrickHorDistTight = 0.5f;
  /// <summary>
  /// The starting value is replaced in Initialize by 0.5 on boards four wide and by 0.6 otherwise.
  /// </summary>
  public float m_BrickHorDist = 0.3f;
  public const float m_BrickVertStartDist = 0.6f;
  /// <summary>
  /// TOP cannons ignore this and step by 0.72 in SetBrickPostion.
  /// </summary>
  public const float m_BrickVertDist = 0.6f;
  /// <summary>
  /// Set through SetShootingEnabled; when false, CanShoot rejects every shot.
  /// </summary>
  private bool m_ShootingEnabled = true;
  public AudioClip m_WrongSlotSound;

  private BoxCollider m_BoxCollider;
  /// <summary>
  /// Captured at the end of Initialize, so every scale method starts from the same baseline and
  /// scaling never compounds.
  /// </summary>
  private Vector3 m_OriginalHullSize = Vector3.one;
  private Vector3 m_OriginalHullCenterPos = Vector3.zero;
  /// <summary>
  /// Row (z) for LEFT and RIGHT, column (x) for TOP and BOTTOM; it also indexes the manager's
  /// per-orientation cannon array in AdjustSizeToBoardSituation.
  /// </summary>
  private int m_ShootLine;

  public int MaxBricksForCurrentSimulation
  {
    get
    {
      return m_MaxBricksForCurrentSimulation;
    }
    set
    {
      m_MaxBricksForCurrentSimulation = value;
    }
  }

  public List<BricksBrick> Bricks
  {
    get
    {
      return m_Bricks;
    }
  }

  public EShootOrientation ShootOrientation
  {
    get
    {
      return m_ShootOrient;
    }
  }

  public int ShootLine
  {
    get
    {
      return m_ShootLine;
    }
  }

  public override void Start()
  {
    base.Start();
    m_ReactOnlyToClicks = true;
  }

  /// <summary>
  /// The order matters: the collider is moved forward before its size is saved, so the expanded
  /// hull becomes the baseline, and orientation and line are stored before SetProperPosition reads
  /// them.
  /// </summary>
  public void Initialize(EShootOrientation shoot_orientation, int line_idx, Transform pin, float hull_expand)
  {
    if (TDLevelManager.m_Singleton.Board.Width == 4)
    {
      m_BrickHorDist = m_BrickHorDistTight;
    }
    else
    {
      m_BrickHorDist = m_BrickHorDistNormal;
    }
    this.m_BoxCollider = (BoxCollider)collider;
    MoveColliderCloserToBoardBy(hull_expand);
    m_ShootOrient = shoot_orientation;
    m_ShootLine = line_idx;
    SetProperPosition(pin);
    // Rotates about the world y axis by the angle for this orientation, which also decides where
    // transform.forward points for brick layout.
    transform.Rotate(new Vector3(0f, GetOrientationRotation(), 0f), Space.World);
    m_OriginalHullSize = m_BoxCollider.size;
    m_OriginalHullCenterPos = m_BoxCollider.center;
  }

  /// <summary>
  /// A cannon with no planned bricks is hidden and keeps no bricks. A universal cannon shows the
  /// special slots and stacks its bricks on them; side cannons line bricks up behind the barrel and
  /// then refresh the highlight without snapping.
  /// </summary>
  public void InitializeAfterSimulation()
  {
    if (m_SimulationBricks.Count == 0)
    {
      HideCannon();
      return;
    }
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      TDLevelManager.m_Singleton.Board.SpecialSlotsManager.Show();
      AddSimulationBricksUniversal();
    }
    else
    {
      for (int i = 0; i < m_SimulationBricks.Count; i++)
      {
        AddBrick(m_SimulationBricks[i].tpe);
      }
      UpdateShootableHelperVis(false);
    }
  }

  /// <summary>
  /// Bricks still queued are children of the cannon and are destroyed here unless the level is
  /// closing; fired bricks have already left m_Bricks and are not touched.
  /// </summary>
  public override void OnDestroy()
  {
    base.OnDestroy();
    if (FloorGridManager.m_LevelClosing)
    {
      return;
    }
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      Destroy(m_Bricks[i].gameObject);
    }
    m_Bricks.Clear();
  }

  public void AddSimulationBrick(BricksBrick.EBrickTypes tpe, int shots_remaining_after)
  {
    m_SimulationBricks.Add(new SimulationBrick(tpe, shots_remaining_after));
  }

  public void AddSimulationBrickSpecial(BricksBrick.EBrickTypes tpe, int shots_remaining_after, int board_x, int board_z)
  {
    m_SimulationBricks.Add(new SimulationBrick(tpe, shots_remaining_after, board_x, board_z));
  }

  /// <summary>
  /// Drops the most recent planned entry; on an empty list List.RemoveAt(-1) throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  public void RemoveLastSimulationBrick()
  {
    m_SimulationBricks.RemoveAt(m_SimulationBricks.Count - 1);
  }

  /// <summary>
  /// Puts a brick back at the front of a universal queue. The slot index is taken before the insert
  /// and the notify index after it, so both name the same slot: with 2 bricks held, the new one
  /// uses slot 2 at y = cannon y + 1.2, and the manager is told slot 2.
  /// </summary>
  public void AddUniversalBrickToFront(BricksBrick.EBrickTypes tpe)
  {
    float pos_y = transform.position.y;
    BricksBrick new_brick = CreateBrick(tpe);
    Vector3 slot_pos = TDLevelManager.m_Singleton.Board.SpecialSlotsManager.GetSlotVisPos(m_Bricks.Count);
    slot_pos.y = pos_y + 1f + 0.1f * m_Bricks.Count;
    new_brick.transform.position = slot_pos;
    m_Bricks.Insert(0, new_brick);
    new_brick.OnAddedToCannon(m_ShootOrient, this);
    TDLevelManager.m_Singleton.Board.SpecialSlotsManager.OnBrickAddedToSlotUndo(m_Bricks.Count - 1, new_brick);
  }

  /// <summary>
  /// Puts a brick back at the front of a side cannon and lays the whole queue out again.
  /// first_index keeps the tail in the barrel spot it got at setup: with 4 planned bricks and 2
  /// left, inserting gives 3 bricks, so first_index = 1 and they sit at spots 1, 2 and 3. Only the
  /// new brick gets OnAddedToCannon; the others get ChangePlaceWithoutAnim.
  /// </summary>
  public void AddBrickToFront(BricksBrick.EBrickTypes tpe)
  {
    BricksBrick new_brick = CreateBrick(tpe);
    m_Bricks.Insert(0, new_brick);
    int first_index = m_SimulationBricks.Count - m_Bricks.Count;
    // Clamped when more bricks are held than were planned, so no spot index goes negative.
    if (first_index < 0)
    {
      first_index = 0;
    }
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      SetBrickPostion(i + first_index, m_Bricks[i]);
      if (i == 0)
      {
        new_brick.OnAddedToCannon(m_ShootOrient, this);
      }
      else
      {
        m_Bricks[i].ChangePlaceWithoutAnim(m_Bricks[i].transform.position);
      }
    }
  }

  private void AddSimulationBricksUniversal()
  {
    float pos_y = transform.position.y;
    int slot_id = 0;
    // Walks the plan backwards, so the last planned brick takes slot 0 and the front brick takes
    // the highest slot id.
    for (int i = m_SimulationBricks.Count - 1; i >= 0; i--)
    {
      BricksBrick new_brick = CreateBrick(m_SimulationBricks[i].tpe);
      Vector3 slot_pos = TDLevelManager.m_Singleton.Board.SpecialSlotsManager.GetSlotVisPos(slot_id);
      slot_pos.y = pos_y + 1f;
      new_brick.transform.position = slot_pos;
      // Each later brick sits 0.1 higher than the one before.
      pos_y += 0.1f;
      m_Bricks.Add(new_brick);
      new_brick.OnAddedToCannon(m_ShootOrient, this);
      TDLevelManager.m_Singleton.Board.SpecialSlotsManager.OnBrickAddedToSlot(slot_id, new_brick);
      slot_id++;
    }
    // Restores firing order so that m_Bricks[0] is planned entry 0.
    m_Bricks.Reverse();
  }

  /// <summary>
  /// Returns null, after logging, when the board has no prefab for the type. Otherwise the brick
  /// spawns at the cannon and is parented to it.
  /// </summary>
  private BricksBrick CreateBrick(BricksBrick.EBrickTypes tpe)
  {
    BricksBrick brick_prefab = TDLevelManager.m_Singleton.Board.GetBrickPrefab(tpe);
    if (brick_prefab == null)
    {
      Debug.LogError("No prefab for brick");
      return null;
    }
    BricksBrick new_brick = Instantiate(brick_prefab, transform.position, Quaternion.identity) as BricksBrick;
    new_brick.transform.parent = transform;
    return new_brick;
  }

  private void AddBrick(BricksBrick.EBrickTypes tpe)
  {
    BricksBrick new_brick = CreateBrick(tpe);
    m_Bricks.Add(new_brick);
    // The new brick's spot index is its position in the queue, counted from the barrel.
    SetBrickPostion(m_Bricks.Count - 1, new_brick);
    new_brick.OnAddedToCannon(m_ShootOrient, this);
  }

  public bool IsEmpty()
  {
    return m_Bricks.Count == 0;
  }

  /// <summary>
  /// Only the front brick can show the shootable highlight; all others are switched off. For a side
  /// cannon the front brick is lit when it accepts the landing field. When no field is free, a
  /// board-changing brick is still lit if it accepts the edge field that GetShootPosition leaves in
  /// shoot_pos.
  /// </summary>
  public void UpdateShootableHelperVis(bool instant)
  {
    if (m_Bricks.Count == 0)
    {
      return;
    }
    for (int i = 1; i < m_Bricks.Count; i++)
    {
      m_Bricks[i].SetShootAvailableVis(false, instant);
    }
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      m_Bricks[0].SetShootAvailableVis(true, instant);
    }
    else
    {
      Point2 shoot_pos = new Point2();
      if (GetShootPosition(ref shoot_pos))
      {
        if (m_Bricks[0].CanBeShootToSlot(shoot_pos.x, shoot_pos.z))
        {
          m_Bricks[0].SetShootAvailableVis(true, instant);
        }
        else
        {
          m_Bricks[0].SetShootAvailableVis(false, instant);
        }
      }
      else if (m_Bricks[0].IsBoardChangingBrick() && m_Bricks[0].CanBeShootToSlot(shoot_pos.x, shoot_pos.z))
      {
        m_Bricks[0].SetShootAvailableVis(true, instant);
      }
      else
      {
        m_Bricks[0].SetShootAvailableVis(false, instant);
      }
    }
  }

  /// <summary>
  /// Blocked means any brick in the queue, not just the front one, has no usable field on this
  /// line. Universal cannons are never blocked.
  /// </summary>
  public bool IsBlocked()
  {
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      return false;
    }
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      if (!HasProperFieldOnShootPath(m_Bricks[i]))
      {
        return true;
      }
    }
    return false;
  }

  private bool CanShoot()
  {
    if (IsEmpty())
    {
      return false;
    }
    if (!m_ShootingEnabled)
    {
      return false;
    }
    if (TDLevelManager.m_Singleton.Board.IsBusy())
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// On rejection it can also play the wrong-slot feedback and tell the tutorial, when one exists.
  /// </summary>
  private bool CanFirstBrickBeShootToSlot(int x, int z, bool play_wrong_slot_anim)
  {
    if (!m_Bricks[0].CanBeShootToSlot(x, z))
    {
      if (play_wrong_slot_anim)
      {
        ShowWrongSlotAnimOnSlot(x, z);
        if (BricksGameModeManager.m_Singleton.Tutorial)
        {
          BricksGameModeManager.m_Singleton.Tutorial.OnWrongShotAttempt();
        }
      }
      return false;
    }
    return true;
  }

  /// <summary>
  /// Besides the slot animation, it redraws the highlights of all cannons at once and plays the
  /// sound only if one is assigned.
  /// </summary>
  private void ShowWrongSlotAnimOnSlot(int x, int z)
  {
    TDLevelManager.m_Singleton.Board.GetSlot(x, z).PlayWrongColorAnim();
    TDLevelManager.m_Singleton.CannonManager.UpdateShootableCanonsHelperVis(true);
    if (m_WrongSlotSound != null)
    {
      GameSoundManager.GetPointer().PlaySound2DOnce(m_WrongSlotSound, 1, true, false);
    }
  }

  /// <summary>
  /// FLIPPER and CRAZY_NEW skip the landing check because they are fired at the whole line through
  /// ShootToLine. If no field is free, the feedback plays on the edge field that GetShootPosition
  /// wrote on failure.
  /// </summary>
  private bool CanShootBrick(bool show_wrong_slot_anim)
  {
    if (!CanShoot())
    {
      return false;
    }
    if (m_Bricks[0].m_Type != BricksBrick.EBrickTypes.CRAZY_NEW && m_Bricks[0].m_Type != BricksBrick.EBrickTypes.FLIPPER)
    {
      Point2 shoot_pos = new Point2();
      if (!GetShootPosition(ref shoot_pos))
      {
        if (show_wrong_slot_anim)
        {
          ShowWrongSlotAnimOnSlot(shoot_pos.x, shoot_pos.z);
          if (BricksGameModeManager.m_Singleton.Tutorial)
          {
            BricksGameModeManager.m_Singleton.Tutorial.OnWrongShotAttempt();
          }
        }
        return false;
      }
      return CanFirstBrickBeShootToSlot(shoot_pos.x, shoot_pos.z, show_wrong_slot_anim);
    }
    return true;
  }

  /// <summary>
  /// Adds the inherited IsClickable check. The coordinates are passed on unchanged, including the
  /// -1, -1 used for whole-board shots.
  /// </summary>
  private bool CanShootBrickUniversal(int x, int z, bool show_wrong_slot_anim)
  {
    if (!CanShoot())
    {
      return false;
    }
    if (!IsClickable())
    {
      return false;
    }
    return CanFirstBrickBeShootToSlot(x, z, show_wrong_slot_anim);
  }

  private void ShootFlipperOrCrazy()
  {
    BricksBrick clicked_brick = m_Bricks[0];
    m_Bricks.RemoveAt(0);
    clicked_brick.ShootToLine(m_ShootOrient, m_ShootLine);
    if (BricksGameModeManager.m_Singleton.Tutorial)
    {
      BricksGameModeManager.m_Singleton.Tutorial.OnCannonFired(m_ShootOrient, m_ShootLine);
    }
    if (TDLevelManager.m_Singleton.SolutionShower)
    {
      TDLevelManager.m_Singleton.SolutionShower.OnCannonFired(m_ShootOrient, m_ShootLine);
    }
  }

  /// <summary>
  /// Checks again even when the caller has already checked, then removes the front brick before
  /// ShootTo, so the queue never holds a brick in flight. The tutorial and solution shower are told
  /// only after a real shot.
  /// </summary>
  private bool ShootBrick(int x, int z)
  {
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      if (!CanShootBrickUniversal(x, z, true))
      {
        return false;
      }
    }
    else if (!CanShootBrick(true))
    {
      return false;
    }
    BricksBrick clicked_brick = m_Bricks[0];
    m_Bricks.RemoveAt(0);
    clicked_brick.ShootTo(x, z);
    if (BricksGameModeManager.m_Singleton.Tutorial)
    {
      BricksGameModeManager.m_Singleton.Tutorial.OnCannonFired(m_ShootOrient, m_ShootLine);
    }
    if (TDLevelManager.m_Singleton.SolutionShower)
    {
      TDLevelManager.m_Singleton.SolutionShower.OnCannonFired(m_ShootOrient, m_ShootLine);
    }
    return true;
  }

  /// <summary>
  /// Bricks queue behind the cannon along -forward. LEFT or RIGHT at normal spacing with brick_idx
  /// 2 gives 0.6 + 2 * 0.6 = 1.8 back and 0.4 down, so later bricks sink below earlier ones.
  /// Universal bricks use horizontal spacing and are lifted by 1 - 0.2 * brick_idx instead.
  /// </summary>
  private void SetBrickPostion(int brick_idx, BricksBrick brick)
  {
    Vector3 existing_brick_offset = Vector3.zero;
    float single_offset = 0f;
    if (m_ShootOrient == EShootOrientation.BOTTOM)
    {
      single_offset = (m_BrickVertStartDist + brick_idx * m_BrickVertDist);
    }
    else if (m_ShootOrient == EShootOrientation.TOP)
    {
      single_offset = (m_BrickVertStartDist + brick_idx * 0.72f);
    }
    else
    {
      single_offset = (m_BrickHorStartDist + brick_idx * m_BrickHorDist);
    }
    Vector3 brickPos = transform.position + (transform.forward * -single_offset);
    if (m_ShootOrient == EShootOrientation.TOP || m_ShootOrient == EShootOrientation.BOTTOM || m_ShootOrient == EShootOrientation.LEFT || m_ShootOrient == EShootOrientation.RIGHT)
    {
      brickPos += new Vector3(0f, -0.2f * brick_idx, 0f);
    }
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      brickPos += new Vector3(0f, 1f - 0.2f * brick_idx, 0f);
    }
    brick.transform.position = brickPos;
  }

  /// <summary>
  /// Degrees about world y measured from TOP. UNIVERSAL shares RIGHT's 90, and COUNT falls through
  /// to 0.
  /// </summary>
  public float GetOrientationRotation()
  {
    if (m_ShootOrient == EShootOrientation.TOP)
    {
      return 0f;
    }
    if (m_ShootOrient == EShootOrientation.LEFT)
    {
      return -90f;
    }
    if (m_ShootOrient == EShootOrientation.RIGHT)
    {
      return 90f;
    }
    if (m_ShootOrient == EShootOrientation.BOTTOM)
    {
      return 180f;
    }
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      return 90f;
    }
    return 0f;
  }

  /// <summary>
  /// Clicks during board animation are swallowed; all others are cached for the manager to run
  /// later through PerformCachedShot. The click is always reported as handled.
  /// </summary>
  public override bool HandleObjectClicked(TDClickManager.CTouch touch_info)
  {
    if (TDLevelManager.m_Singleton.Board.Visualization.IsAnimating())
    {
      return true;
    }
    TDLevelManager.m_Singleton.CannonManager.CacheCannonClick(this, touch_info.position);
    return true;
  }

  /// <summary>
  /// Universal cannons return false here because they fire through the slot and board methods. Once
  /// CanShootBrick passes, GetShootPosition has already been shown to succeed for ordinary bricks.
  /// The method returns true and passes the touch on to the board visualization.
  /// </summary>
  public bool PerformCachedShot(Vector2 touch_pos)
  {
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      return false;
    }
    if (!CanShootBrick(true))
    {
      return false;
    }
    if (m_Bricks[0].m_Type == BricksBrick.EBrickTypes.FLIPPER || m_Bricks[0].m_Type == BricksBrick.EBrickTypes.CRAZY_NEW)
    {
      ShootFlipperOrCrazy();
    }
    else
    {
      Point2 shoot_pos = new Point2();
      if (GetShootPosition(ref shoot_pos))
      {
        ShootBrick(shoot_pos.x, shoot_pos.z);
      }
    }
    TDLevelManager.m_Singleton.Board.Visualization.OnBoardTouched(touch_pos);
    return true;
  }

  /// <summary>
  /// -1, -1 tells the manager this is a whole-board shot, not a slot shot.
  /// </summary>
  public void ShotUniversalBrickToBoard()
  {
    TDLevelManager.m_Singleton.CannonManager.CacheUniversalCannonClick(this, -1, -1);
  }

  /// <summary>
  /// Only a ROUNDER at the front can be fired at the whole board; any other type, or an empty
  /// queue, returns false.
  /// </summary>
  public bool PerformCachedShotUniversalBrickToBoard()
  {
    if (IsEmpty())
    {
      return false;
    }
    if (m_Bricks[0].m_Type == BricksBrick.EBrickTypes.ROUNDER)
    {
      return ShootBrick(-1, -1);
    }
    return false;
  }

  public void ShotUniversalBrickToSlot(int x, int z)
  {
    TDLevelManager.m_Singleton.CannonManager.CacheUniversalCannonClick(this, x, z);
  }

  public bool PerformCachedShotUniversalBrickToSlot(int x, int z)
  {
    return ShootBrick(x, z);
  }

  /// <summary>
  /// True if a ROUNDER, CRAZY_NEW or FLIPPER is anywhere in the queue, not only at the front.
  /// </summary>
  public bool HasBoardChangingFurry()
  {
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      if (m_Bricks[i].m_Type == BricksBrick.EBrickTypes.ROUNDER)
      {
        return true;
      }
      if (m_Bricks[i].m_Type == BricksBrick.EBrickTypes.CRAZY_NEW)
      {
        return true;
      }
      if (m_Bricks[i].m_Type == BricksBrick.EBrickTypes.FLIPPER)
      {
        return true;
      }
    }
    return false;
  }

  public bool HasWizarFurry()
  {
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      if (m_Bricks[i].m_Type == BricksBrick.EBrickTypes.WIZZARD)
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Reads the universal cannon (UNIVERSAL, index 0). A free slot counts as reachable for any brick
  /// whenever that cannon still holds a WIZZARD and the slot requires RED, GREEN or BLUE.
  /// </summary>
  private bool CanWizzardChangeThisSlot(int x, int z)
  {
    CannonBase universal_cannon = TDLevelManager.m_Singleton.CannonManager.GetCannon(EShootOrientation.UNIVERSAL, 0);
    if (!universal_cannon.HasWizarFurry())
    {
      return false;
    }
    BricksBoardSlot target_slot = TDLevelManager.m_Singleton.Board.GetSlot(x, z);
    if (target_slot.RequiredBrick == BricksBrick.EBrickTypes.RED || target_slot.RequiredBrick == BricksBrick.EBrickTypes.GREEN || target_slot.RequiredBrick == BricksBrick.EBrickTypes.BLUE)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Walks the line from the cannon's edge inward and stops at the first occupied field. The result
  /// is true if any free field before it accepts this brick or passes the wizard check. LEFT runs x
  /// down from width-1, RIGHT runs x up from 0, TOP runs z up from 0, and BOTTOM runs z down from
  /// height-1. Universal gives false.
  /// </summary>
  public bool HasProperFieldOnShootPath(BricksBrick brick)
  {
    if (m_ShootOrient == EShootOrientation.LEFT)
    {
      for (int i = TDLevelManager.m_Singleton.Board.GetBoardWidth() - 1; i >= 0; i--)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(i, m_ShootLine))
        {
          if (CanWizzardChangeThisSlot(i, m_ShootLine))
          {
            return true;
          }
          if (brick.CanBeShootToSlot(i, m_ShootLine))
          {
            return true;
          }
        }
        else
        {
          return false;
        }
      }
      return false;
    }
    if (m_ShootOrient == EShootOrientation.RIGHT)
    {
      for (int j = 0; j < TDLevelManager.m_Singleton.Board.GetBoardWidth(); j++)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(j, m_ShootLine))
        {
          if (CanWizzardChangeThisSlot(j, m_ShootLine))
          {
            return true;
          }
          if (brick.CanBeShootToSlot(j, m_ShootLine))
          {
            return true;
          }
        }
        else
        {
          return false;
        }
      }
      return false;
    }
    if (m_ShootOrient == EShootOrientation.TOP)
    {
      for (int k = 0; k < TDLevelManager.m_Singleton.Board.GetBoardHeight(); k++)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(m_ShootLine, k))
        {
          if (CanWizzardChangeThisSlot(m_ShootLine, k))
          {
            return true;
          }
          if (brick.CanBeShootToSlot(m_ShootLine, k))
          {
            return true;
          }
        }
        else
        {
          return false;
        }
      }
      return false;
    }
    if (m_ShootOrient == EShootOrientation.BOTTOM)
    {
      for (int l = TDLevelManager.m_Singleton.Board.GetBoardHeight() - 1; l >= 0; l--)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(m_ShootLine, l))
        {
          if (CanWizzardChangeThisSlot(m_ShootLine, l))
          {
            return true;
          }
          if (brick.CanBeShootToSlot(m_ShootLine, l))
          {
            return true;
          }
        }
        else
        {
          return false;
        }
      }
      return false;
    }
    return false;
  }

  /// <summary>
  /// Finds where a fired brick stops: the last free field before the first occupied one. For LEFT
  /// on a board 5 wide with x = 4 and 3 free and x = 2 occupied, it gives x = 3. If the entry field
  /// is already occupied, it returns false and leaves that edge field in shoot_pos. Universal
  /// returns false and writes nothing.
  /// </summary>
  public bool GetShootPosition(ref Point2 shoot_pos)
  {
    if (m_ShootOrient == EShootOrientation.LEFT)
    {
      shoot_pos.z = m_ShootLine;
      int shoot_dest = -1;
      for (int i = TDLevelManager.m_Singleton.Board.GetBoardWidth() - 1; i >= 0; i--)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(i, m_ShootLine))
        {
          shoot_dest = i;
        }
        else
        {
          break;
        }
      }
      if (shoot_dest == -1)
      {
        shoot_pos.x = TDLevelManager.m_Singleton.Board.GetBoardWidth() - 1;
        return false;
      }
      shoot_pos.x = shoot_dest;
      return true;
    }
    else if (m_ShootOrient == EShootOrientation.RIGHT)
    {
      shoot_pos.z = m_ShootLine;
      int shoot_dest = -1;
      for (int j = 0; j < TDLevelManager.m_Singleton.Board.GetBoardWidth(); j++)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(j, m_ShootLine))
        {
          shoot_dest = j;
        }
        else
        {
          break;
        }
      }
      if (shoot_dest == -1)
      {
        shoot_pos.x = 0;
        return false;
      }
      shoot_pos.x = shoot_dest;
      return true;
    }
    else if (m_ShootOrient == EShootOrientation.TOP)
    {
      shoot_pos.x = m_ShootLine;
      int shoot_dest = -1;
      for (int k = 0; k < TDLevelManager.m_Singleton.Board.GetBoardHeight(); k++)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(m_ShootLine, k))
        {
          shoot_dest = k;
        }
        else
        {
          break;
        }
      }
      if (shoot_dest == -1)
      {
        shoot_pos.z = 0;
        return false;
      }
      shoot_pos.z = shoot_dest;
      return true;
    }
    else if (m_ShootOrient == EShootOrientation.BOTTOM)
    {
      shoot_pos.x = m_ShootLine;
      int shoot_dest = -1;
      for (int l = TDLevelManager.m_Singleton.Board.GetBoardHeight() - 1; l >= 0; l--)
      {
        if (TDLevelManager.m_Singleton.Board.IsFieldFree(m_ShootLine, l))
        {
          shoot_dest = l;
        }
        else
        {
          break;
        }
      }
      if (shoot_dest == -1)
      {
        shoot_pos.z = TDLevelManager.m_Singleton.Board.GetBoardHeight() - 1;
        return false;
      }
      shoot_pos.z = shoot_dest;
      return true;
    }
    return false;
  }

  /// <summary>
  /// Puts the cannon 1 unit above the pin, lined up with the centre of its column or row. Universal
  /// keeps the pin's x and z.
  /// </summary>
  private void SetProperPosition(Transform pin)
  {
    Vector3 new_pos = pin.transform.position + new Vector3(0f, 1f, 0f);
    if (m_ShootOrient == EShootOrientation.TOP || m_ShootOrient == EShootOrientation.BOTTOM)
    {
      new_pos.x = TDLevelManager.m_Singleton.Board.GetSlotPosition(m_ShootLine, 0).x;
    }
    else if (m_ShootOrient == EShootOrientation.LEFT || m_ShootOrient == EShootOrientation.RIGHT)
    {
      new_pos.z = TDLevelManager.m_Singleton.Board.GetSlotPosition(0, m_ShootLine).z;
    }
    transform.position = new_pos;
  }

  public int GetSimulationBricksNum()
  {
    return m_SimulationBricks.Count;
  }

  /// <summary>
  /// Goes negative if more bricks were added than the cap, since adding does not check it.
  /// </summary>
  public int GetNumSimulationLeftBricks()
  {
    return m_MaxBricksForCurrentSimulation - GetSimulationBricksNum();
  }

  /// <summary>
  /// Returns the live list, so changes made by the caller change this cannon's plan.
  /// GetSimulationBricks returns an array copy instead.
  /// </summary>
  public List<SimulationBrick> GetSimulationBricksList()
  {
    return m_SimulationBricks;
  }

  public SimulationBrick[] GetSimulationBricks()
  {
    return m_SimulationBricks.ToArray();
  }

  /// <summary>
  /// Appends to any existing plan; ClearSimulationBricks must run first if the plan is to be
  /// replaced.
  /// </summary>
  public void SetSimulationBricks(SimulationBrick[] bricks)
  {
    for (int i = 0; i < bricks.Length; i++)
    {
      AddSimulationBrickSpecial(bricks[i].tpe, bricks[i].shoots_remaining_after, bricks[i].board_x, bricks[i].board_z);
    }
  }

  public bool CanStillShootInSimulation()
  {
    return GetSimulationBricksNum() < m_MaxBricksForCurrentSimulation;
  }

  public void ClearSimulationBricks()
  {
    m_SimulationBricks.Clear();
  }

  /// <summary>
  /// Turns off child renderers and the collider, so the cannon can no longer be seen or clicked.
  /// </summary>
  public void HideCannon()
  {
    Component[] this_renderer_children = GetComponentsInChildren(typeof(Renderer));
    for (int i = 0; i < this_renderer_children.Length; i++)
    {
      ((Renderer)this_renderer_children[i]).enabled = false;
    }
    collider.enabled = false;
  }

  public void SetShootingEnabled(bool enabled)
  {
    this.m_ShootingEnabled = enabled;
  }

  public void StartNewPuzzleAnim()
  {
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      m_Bricks[i].StartNewPuzzleAnim();
    }
  }

  public void StartPuzzleFinishedAnim()
  {
    for (int i = 0; i < m_Bricks.Count; i++)
    {
      m_Bricks[i].StartPuzzleFinishedAnim();
    }
  }

  /// <summary>
  /// Walks the line in the same direction as GetShootPosition and stops at the first occupied
  /// field. It counts free fields where neither IsNone nor the matching HasNoneOn check for this
  /// side holds. Universal gives 0.
  /// </summary>
  public int GetPossibleToShootStarsNum()
  {
    int stars_num = 0;
    BricksBoard board = TDLevelManager.m_Singleton.Board;
    if (m_ShootOrient == EShootOrientation.LEFT)
    {
      for (int i = TDLevelManager.m_Singleton.Board.GetBoardWidth() - 1; i >= 0; i--)
      {
        if (board.IsFieldFree(i, m_ShootLine))
        {
          if ((!board.IsNone(i, m_ShootLine)) && (!board.HasNoneOnLeft(i, m_ShootLine)))
          {
            stars_num++;
          }
        }
        else
        {
          return stars_num;
        }
      }
      return stars_num;
    }
    if (m_ShootOrient == EShootOrientation.RIGHT)
    {
      for (int j = 0; j < TDLevelManager.m_Singleton.Board.GetBoardWidth(); j++)
      {
        if (board.IsFieldFree(j, m_ShootLine))
        {
          if ((!board.IsNone(j, m_ShootLine)) && (!board.HasNoneOnRight(j, m_ShootLine)))
          {
            stars_num++;
          }
        }
        else
        {
          return stars_num;
        }
      }
      return stars_num;
    }
    if (m_ShootOrient == EShootOrientation.TOP)
    {
      for (int k = 0; k < TDLevelManager.m_Singleton.Board.GetBoardHeight(); k++)
      {
        if (board.IsFieldFree(m_ShootLine, k))
        {
          if ((!board.IsNone(m_ShootLine, k)) && (!board.HasNoneOnTop(m_ShootLine, k)))
          {
            stars_num++;
          }
        }
        else
        {
          return stars_num;
        }
      }
      return stars_num;
    }
    if (m_ShootOrient == EShootOrientation.BOTTOM)
    {
      for (int l = TDLevelManager.m_Singleton.Board.GetBoardHeight() - 1; l >= 0; l--)
      {
        if (board.IsFieldFree(m_ShootLine, l))
        {
          if ((!board.IsNone(m_ShootLine, l)) && (!board.HasNoneOnBottom(m_ShootLine, l)))
          {
            stars_num++;
          }
        }
        else
        {
          return stars_num;
        }
      }
      return stars_num;
    }
    return stars_num;
  }

  /// <summary>
  /// Resizes the click hull by whether neighbouring cannons of the same orientation still hold
  /// bricks. An empty cannon shrinks to 0.1 width. With both neighbours empty or missing, the hull
  /// grows to 1.3 about its centre; with one, it grows to 1.15 toward the free side only. For
  /// BOTTOM and RIGHT the previous line lies on the local left, and for TOP and LEFT on the local
  /// right, because those pairs are rotated 180 degrees apart.
  /// </summary>
  public void AdjustSizeToBoardSituation()
  {
    if (m_ShootOrient == EShootOrientation.UNIVERSAL)
    {
      return;
    }
    if (IsEmpty())
    {
      //hide hull, will no longer be needed
      SetColliderXScaleFactor(0.1f);
      return;
    }
    bool bigger_size_left = true;
    bool bigger_size_right = true;
    CannonBase[] cannons_of_orientation = TDLevelManager.m_Singleton.CannonManager.GetCannonsOrient(m_ShootOrient);
    if (m_ShootLine > 0 && (!cannons_of_orientation[m_ShootLine - 1].IsEmpty()))
    {
      if (m_ShootOrient == EShootOrientation.BOTTOM || m_ShootOrient == EShootOrientation.RIGHT)
      {
        bigger_size_left = false;
      }
      else
      {
        bigger_size_right = false;
      }
    }
    if (m_ShootLine < (cannons_of_orientation.Length - 1) && (!cannons_of_orientation[m_ShootLine + 1].IsEmpty()))
    {
      if (m_ShootOrient == EShootOrientation.BOTTOM || m_ShootOrient == EShootOrientation.RIGHT)
      {
        bigger_size_right = false;
      }
      else
      {
        bigger_size_left = false;
      }
    }
    if (bigger_size_left && bigger_size_right)
    {
      SetColliderXScaleFactor(1.3f);
    }
    else if (bigger_size_left)
    {
      SetColliderScaleFactorRightOnly(1.15f);
    }
    else if (bigger_size_right)
    {
      SetColliderScaleFactorLeftOnly(1.15f);
    }
    else
    {
      SetColliderXScaleFactor(1f);
    }
  }

  /// <summary>
  /// Grows the width and shifts the centre by half the growth, so the left edge stays put. A width
  /// of 2 at 1.15 becomes 2.3, with the centre moved +0.15 in x.
  /// </summary>
  private void SetColliderScaleFactorRightOnly(float scale_factor)
  {
    float scaled_size_x = m_OriginalHullSize.x * scale_factor;
    m_BoxCollider.size = new Vector3(scaled_size_x, m_OriginalHullSize.y, m_OriginalHullSize.z);
    float to_move_x = (scaled_size_x - m_OriginalHullSize.x) * 0.5f;
    m_BoxCollider.center = new Vector3(m_OriginalHullCenterPos.x + to_move_x, m_OriginalHullCenterPos.y, m_OriginalHullCenterPos.z);
  }

  /// <summary>
  /// Mirror of the right-only case: the centre moves toward -x, so the right edge stays put.
  /// </summary>
  private void SetColliderScaleFactorLeftOnly(float scale_factor)
  {
    float scaled_size_x = m_OriginalHullSize.x * scale_factor;
    m_BoxCollider.size = new Vector3(scaled_size_x, m_OriginalHullSize.y, m_OriginalHullSize.z);
    float to_move_x = (scaled_size_x - m_OriginalHullSize.x) * 0.5f;
    m_BoxCollider.center = new Vector3(m_OriginalHullCenterPos.x - to_move_x, m_OriginalHullCenterPos.y, m_OriginalHullCenterPos.z);
  }

  /// <summary>
  /// Also resets the centre, which undoes any earlier one-sided shift.
  /// </summary>
  private void SetColliderXScaleFactor(float scale)
  {
    m_BoxCollider.size = new Vector3(m_OriginalHullSize.x * scale, m_OriginalHullSize.y, m_OriginalHullSize.z);
    m_BoxCollider.center = m_OriginalHullCenterPos;
  }

  /// <summary>
  /// Moves the centre forward by move_closer and adds move_closer / size.z to size.z. With size.z 2
  /// and move_closer 0.5, the centre z rises by 0.5 and size.z becomes 2.25.
  /// </summary>
  private void MoveColliderCloserToBoardBy(float move_closer)
  {
    float new_collider_forward_scale = move_closer / m_BoxCollider.size.z;
    m_BoxCollider.center = new Vector3(m_BoxCollider.center.x, m_BoxCollider.center.y, m_BoxCollider.center.z + move_closer);
    m_BoxCollider.size = new Vector3(m_BoxCollider.size.x, m_BoxCollider.size.y, m_BoxCollider.size.z + new_collider_forward_scale);
  }
}
