/*
 * Forwards a reached-point signal to GameLogic so the player moves on to the next point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestMode : MonoBehaviour
{
	public GameLogic gameLogic;
	 public void OnReachNextPoint()
	{
		gameLogic.MovePlayerToNextPoint();
	}
}
