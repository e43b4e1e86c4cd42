/*
 * Holds state for picking leaderboards and achievements: an inspector-chosen time scope and
 * score-result cap, the current leaderboard, and for each kind a selected identifier, its index
 * and the identifier list.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;

namespace VoxelBusters.NativePlugins.Demo
{
	public class GameServicesDemo : NPDisabledFeatureDemo
	{
		#region Properties
                 
		[SerializeField, Header("Leaderboard Properties")]
		private 	eLeaderboardTimeScope 						m_timeScope;

		[SerializeField]
		private		int 										m_maxScoreResults			= 20;

		private 	Leaderboard 								m_curLeaderboard;
				  
		private 	string 										m_curLeaderboardGID;
		
		/// <summary>
		/// Starts at -1, which is outside every valid index of the list.
		/// </summary>
		private 	int 										m_curLeaderboardGIDIndex	= -1;

		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		private 	string[] 									m_leaderboardGIDList  		= new string[0];

		private 	string 										m_curAchievementGID;
		
		private 	int 										m_curAchievementGIDIndex 	= -1;

		private 	string[] 									m_achievementGIDList  		= new string[0];
			
		#endregion
	}
}
