using UnityEngine;

public class ever : MonoBehaviour {
	public bool supported;
	
	// Use this for initialization
	void Start () {	
		Everyplay.ReadyForRecording += Ready;
		Everyplay.RecordingStarted += Started;
		Everyplay.RecordingStopped += Stopped;
		Everyplay.UploadDidStart += upload;
		Everyplay.UploadDidProgress += progressvideo;
		Everyplay.UploadDidComplete += videocomplete;
	}

	void videocomplete(int videoid)
	{
		#if UNITY_ANDROID
		AndroidMessage.Create("EveryPlay", "Передача видео завершена - " + videoid);
		#endif
	}

	void progressvideo(int videoId, float progress)
	{
		int mprogress = (int)progress;
		if (mprogress > 10) {
						if (mprogress.ToString () [1] == '5') {
							#if UNITY_ANDROID
								AndroidMessage.Create ("Загрузка видео", "Прогресс: " + mprogress);
							#endif
				}
				}
	}

	void upload(int videoid)
	{
												#if UNITY_ANDROID
		AndroidMessage.Create("EveryPlay", "Передача видео - " + videoid);
		#endif
	}
	void Started()
	{
												#if UNITY_ANDROID
		AndroidMessage.Create("EveryPlay", "Начата Запись");
		#endif
	}
	void Stopped()
	{
												#if UNITY_ANDROID
		AndroidMessage.Create("EveryPlay", "Остановлена Запись");

		#endif
	}

	void Ready(bool isSupported)
	{
		if (isSupported) supported = true;
	}

	void OnGUI()
	{
		if(supported)
		{
		if(GUI.Button(new Rect(50,0,100,30),"Войти"))
		{
			Everyplay.Login();
		}
		if(GUI.Button(new Rect(150,0,100,30),"Записать"))
		{
			Everyplay.StartRecording();
		}
		if(GUI.Button(new Rect(250,0,100,30),"Остановить"))
		{
			Everyplay.StopRecording();
		}
		if(GUI.Button(new Rect(350,0,100,30),"Залить"))
		{
			Everyplay.Upload();
		}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
