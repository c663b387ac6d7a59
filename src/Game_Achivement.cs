/*
 * Counts games and continues in PlayerPrefs and reports achievement tiers at 100 percent through
 * Social.ReportProgress. Check_Achivements_A and Check_Achivements_C each add one to their stored
 * count per call and report only the tier that the new count falls in. Check_Achivements_B stores
 * nothing and reports every score tier the given value reaches. Each report callback ignores its
 * success flag.
 */
using UnityEngine;

public class Game_Achivement : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void Check_Achivements_A () 
	{
		// GetInt returns 0 for a missing key, so the first call stores 1.
		int played = PlayerPrefs.GetInt("games_played");
		played++;
		PlayerPrefs.SetInt("games_played", played);
		// Only the current tier is reported. A count of 30 reports the 25-game tier alone, and
		// lower tiers were reported on earlier calls as the count passed them.
		if(played >= 5 && played < 25)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_GAMES_PLAYED_5", 100.0, (bool success) => {
			});
		}
		else if(played >= 25 && played < 50)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_GAMES_PLAYED_25", 100.0, (bool success) => {
			});
		}
		else if(played >= 50 && played < 100)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_GAMES_PLAYED_50", 100.0, (bool success) => {
			});
		}
		else if(played >= 100)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_GAMES_PLAYED_100", 100.0, (bool success) => {
			});
		}
	}
	public void Check_Achivements_B (int high_score) 
	{
		// Scores under 100 report nothing; a score reports every tier it has reached.
		if(high_score >= 100)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_SCORE_100", 100.0, (bool success) => {
			});
		}
		if(high_score >= 300)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_SCORE_300", 100.0, (bool success) => {
			});
		}
		if(high_score >= 500)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_SCORE_500", 100.0, (bool success) => {
			});
		}
		if(high_score >= 1000)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_SCORE_1000", 100.0, (bool success) => {
			});
		}
		if(high_score >= 1500)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_SCORE_1500", 100.0, (bool success) => {
			});
		}
	}
	public void Check_Achivements_C () 
	{
		int continue_count = PlayerPrefs.GetInt("continue_used");
		continue_count ++;
		PlayerPrefs.SetInt("continue_used", continue_count);
		// The tiers start at 10, 20, 30 and 50. A count of 35 reports only the 30-continue tier.
		if(continue_count >= 10 && continue_count < 20)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_CONTINUES_10", 100.0, (bool success) => {
			});
		}
		else if(continue_count >= 20 && continue_count < 30)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_CONTINUES_20", 100.0, (bool success) => {
			});
		}
		else if(continue_count >= 30 && continue_count < 50)
		{
			Social.ReportProgress("ACHIEVEMENT_ID_CONTINUES_30", 100.0, (bool success) => {
			});
		}
		else if(continue_count >= 50 )
		{
			Social.ReportProgress("ACHIEVEMENT_ID_CONTINUES_50", 100.0, (bool success) => {
			});
		}
	}
}
