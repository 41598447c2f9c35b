/*
 * Every method ignores its arguments and only writes the same message to the Unity console, so
 * calls routed through MochiObject have no other effect here.
 */
using UnityEngine;
public class MochiUnityBridge
{
	public static void connect( object o )
	{ Debug.Log("This won't work untill exported to a SWF"); }
	
	public static void openLeaderBoard( string boardID )
	{ Debug.Log("This won't work untill exported to a SWF"); }
	
	public static void sendScore( string boardID, int score )
	{ Debug.Log("This won't work untill exported to a SWF"); }
	
	public static void sendScoreWithName( string boardID, int score, string name )
	{ Debug.Log("This won't work untill exported to a SWF"); }
}
