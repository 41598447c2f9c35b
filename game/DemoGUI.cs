/*
 * Draws one button that submits a fixed score of 12345 when clicked.
 */
using UnityEngine;

public class DemoGUI : MonoBehaviour
{
	void OnGUI()
	{
		if( GUI.Button( new Rect( 175, 100, 250, 50 ), "Send score (12345)" ))
		{
			MochiObject.sendScore( "YOUR_LEADERBOARD_ID", 12345);
		}
	}
	
	
}
