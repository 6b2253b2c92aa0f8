/// <summary>
/// Holds one maze cell's state: visited and goal flags plus one flag per wall.
/// </summary>
public class MazeCell {
	public bool IsVisited;
	public bool WallRight;
	public bool WallFront;
	public bool WallLeft;
	public bool WallBack;
	public bool IsGoal;
}
