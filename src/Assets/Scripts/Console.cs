using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class Console : MonoBehaviour
{ 
	private struct Log {
		public GameObject container;
		public string message;
		public float time;
		public string stackTrace;
		public LogType type;
	}

	public GameObject LogEntry_Panel_Prefab;

	private readonly List<Log> filteredLogs = new List<Log>();
	
	private readonly List<Log> logs = new List<Log>();

	public Scrollbar scrollbar;

	public Text stacktraceText;

	public Toggle errorsToggle;

	public Toggle infoToggle;

	public Toggle warningsToggle;

	private bool newLogReceived;

	public int maximumAmountOfEntries = 32;

	void Awake() {}

	void OnDisable() {
		Application.logMessageReceived -= HandleLog;
		Application.logMessageReceived += HandleLog;
	}

	void OnEnable() {
		Application.logMessageReceived -= HandleLog;
		Application.logMessageReceived += HandleLog;
	}

	void OnDestroy() {
		Application.logMessageReceived -= HandleLog;
	}
	void Update()
	{
		if( !this.newLogReceived ) return;

		FilterLogs();

		RectTransform container = this.gameObject.transform as RectTransform;
		container.sizeDelta = new Vector2( container.sizeDelta.x, (float)this.filteredLogs.Count * 50.0f );

		for( int i = 0; i < this.filteredLogs.Count; i++ ){
			Log logEntry = this.filteredLogs[i];
			logEntry.container.SetActive( true );

			RectTransform rectTransform = logEntry.container.transform as RectTransform;
			rectTransform.localPosition = new Vector3( 0, (float)( i * -50 ), 0 );
			rectTransform.localScale = new Vector3( 1, 1, 1 );
		}

		this.scrollbar.value = 0f;
		this.newLogReceived = false;
		return;
	}

	public void OnClearClicked(){
		this.logs.ForEach(( Log entry ) => {
			this.DestroyLogEntry( entry );
		});

		this.filteredLogs.Clear();
		this.logs.Clear();
		ShowStacktrace( string.Empty );

		this.newLogReceived = true;
	}
	
	public void OnFilterToggled(){
		this.newLogReceived = true;
	}

	void AddFilteredEntry( Log entry ){
		
		bool logEntryDisplayed = false;
		
		switch( entry.type ) {
			case LogType.Exception:
			case LogType.Error:
			case LogType.Assert:
				if( !this.errorsToggle.isOn ) break;
				
				this.filteredLogs.Add( entry );
				logEntryDisplayed = true;
				break;
				
			case LogType.Warning:
				if( !this.warningsToggle.isOn ) break;

				this.filteredLogs.Add( entry );
				logEntryDisplayed = true;
				break;
				
			case LogType.Log:
				if( !this.infoToggle.isOn ) break;

				this.filteredLogs.Add( entry );
				logEntryDisplayed = true;
				break;
		}

		if( !logEntryDisplayed ) {
			entry.container.SetActive( false );
		}
	}

	void DestroyLogEntry( Log logEntry ){
		LogEntry_Data panelData = logEntry.container.GetComponent<LogEntry_Data>();
		panelData.OnClickReceived -= ShowStacktrace;
		GameObject.Destroy( logEntry.container );
	}

	void FilterLogs(){

		if( !this.errorsToggle || !this.warningsToggle || !this.infoToggle ) return;

		if( this.errorsToggle.isOn && this.warningsToggle.isOn && this.infoToggle.isOn ) {
			this.filteredLogs.Clear();
			this.filteredLogs.AddRange( this.logs );
		}
		else {
			this.filteredLogs.Clear();

			this.logs.ForEach(( Log entry ) => {
				AddFilteredEntry( entry );
			});		
		}
	}

	void HandleLog( string message, string stackTrace, LogType type ){
		RegisterLogEntry( message, stackTrace, type );
		this.newLogReceived = true;
		return;
	}

	void RegisterLogEntry( string message, string stackTrace, LogType type ){

		/* Search if the log message already exists to avoid duplication */
		int duplicatedEntryIndex = -1;

		for( int i = this.logs.Count - 1; 0 <= i && duplicatedEntryIndex < 0; i-- ){
			Log log = this.logs[i];
			if( log.message == message ) {
				duplicatedEntryIndex = i;
			}
		}

		if( duplicatedEntryIndex < 0 ) {
			/* Handle buffer length */

			if( this.maximumAmountOfEntries <= ( this.logs.Count + 1 ) ) {
				List<Log> range = logs.GetRange( 0, ( this.logs.Count + 1 ) - this.maximumAmountOfEntries ); 
				range.ForEach(( Log old_entry ) => {
					DestroyLogEntry( old_entry );
				});
				logs.RemoveRange( 0, ( this.logs.Count + 1 ) - this.maximumAmountOfEntries );
			}

			Log logEntry = new Log{
				container = Instantiate( LogEntry_Panel_Prefab, this.transform.position, this.transform.rotation ),
				message = message,
				time = Time.time,
				stackTrace = stackTrace,
				type = type
			};

			{ // Place the log entry inside this container

				RectTransform rectTransform = logEntry.container.transform as RectTransform;
				rectTransform.parent = this.transform;
				rectTransform.localPosition = new Vector3( 0, 50, 0 );
				rectTransform.localScale = new Vector3( 1, 1, 1 );

			} // Set param values
			
			LogEntry_Data panelData = logEntry.container.GetComponent<LogEntry_Data>();
			panelData.SetParams( message, stackTrace, type );
			panelData.OnClickReceived += ShowStacktrace;

			logs.Add( logEntry );
		}
		else {
			Log logEntry = logs[duplicatedEntryIndex];
			logEntry.time = Time.time;

			LogEntry_Data panelData = logEntry.container.GetComponent<LogEntry_Data>();

			panelData.IncOccurrences();

			logs.Add( logEntry );
			
			logs.RemoveAt( duplicatedEntryIndex );
		}
		return;
	}

	void ShowStacktrace( string stContent )	{
		this.stacktraceText.text = stContent;
		return;
	}
}
