/// <summary>
/// Holds one generated shot: its type, orientation, line, and the board layout after it.
/// </summary>
public class BricksLevelGenerator_params_shoot
{
	public BricksLevelGenerator_params.EShotType tpe;
	public BricksBoardSlot[,] new_board_config_after_shoot;
	public CannonBase.EShootOrientation shoot_orient;
	public int shoot_line;
	public BricksLevelGenerator_params_shoot(BricksLevelGenerator_params.EShotType tpe)
	{
		this.tpe = tpe;
	}
}
