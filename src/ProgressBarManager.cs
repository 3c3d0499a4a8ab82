/*
 * Each frame polls how much of the streamed SewerDay level has downloaded, shows it as a rounded
 * percent label and a slider, and loads _Loader once it reaches 100.
 */
using UnityEngine;

public class ProgressBarManager : MonoBehaviour 
{
	public UILabel percentLabel;
	public UILabel percentTitle;
	public UILabel loadMessage;
	public UISlider progressBar;
	
	private float percentage;
	
	void Update()
	{
		DownloadGame();
	}
	
	public void DownloadGame()
	{
		percentage = (Application.GetStreamProgressForLevel("SewerDay") * 100);		
		// The label is rounded, e.g. 0.456 → 45.6 → 46%; the slider gets the raw 0..1 value.
		float percentRounded = Mathf.RoundToInt(percentage);
		
		percentLabel.text = percentRounded.ToString() + "%";
		progressBar.sliderValue = Application.GetStreamProgressForLevel("SewerDay");
		Debug.Log (Application.streamedBytes.ToString());
		
		if(percentage==100)
		{
			percentLabel.text = string.Empty;
			percentTitle.text = string.Empty;
			loadMessage.text = "Zombie time!";
			Application.LoadLevel("_Loader");
		}
	}
	
#region HELPER FUNCTIONS
	public void ClickedLanlaZaGames()
	{
		Application.OpenURL("http://www.studio-games.example");
	}
#endregion	
}
