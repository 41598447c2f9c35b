/*
 * Static wrappers forward leaderboard and score calls to MochiUnityBridge unchanged; only the
 * connection call is an instance method, and it passes its argument straight through.
 */
using UnityEngine;


public class MochiObject : MonoBehaviour
{	
	public void initMochi( object o )
	{ 
		MochiUnityBridge.connect( o );
	}
	
	
	static public void showLeaderBoard( string leaderBoardID )
	{
		MochiUnityBridge.openLeaderBoard( leaderBoardID );
	}
	
	
	static public void sendScore( string leaderBoardID, int score )
	{
		MochiUnityBridge.sendScore( leaderBoardID, score );
		
	}
	
	static public void sendScoreWithName( string leaderBoardID, int score, string name )
	{
		MochiUnityBridge.sendScoreWithName( leaderBoardID, score, name );	
	}
	
	
}
