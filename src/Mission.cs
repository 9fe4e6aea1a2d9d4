using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every mission. Progress runs from 0 to 100 and the mission is complete at 100. The
/// controller clones a discovered prototype per slot, restores saved progress and Load data, then
/// calls Init.
/// </summary>
public abstract class Mission {
	private int id;
	private float progress;
	private bool failed;
	private string missionName = string.Empty;
	private MissionController controller;

	public virtual void Init(int xValue = 0) {
	}

	public virtual void Update() {
	}

	public virtual void SendInfo(MissionInformation info) {
	}

	/// <summary>
	/// The mission's own state; the controller puts the progress in front of it.
	/// </summary>
	public virtual List<object> Save() {
		return new List<object>();
	}

	public virtual void Load(List<object> objects) {
	}

	/// <summary>
	/// A new run: progress and the failed flag start over, the mission's own counters stay.
	/// </summary>
	public virtual void Reset() {
		progress = 0f;
		failed = false;
	}

	/// <summary>
	/// The mission leaves its slot; overrides also drop their counters before calling this.
	/// </summary>
	public virtual void ClearMission() {
		progress = 0f;
		failed = false;
	}

	public abstract string GetIconDescription();

	public abstract string GetAnalyticsName();

	/// <summary>
	/// Clamped to 0..100, so the score screens can test for exactly 100. Reaching 100 during a
	/// started game is reported to analytics and shown by the mission banner. Callers pass the
	/// second argument or not alike (on completing, resetting and restoring); it changes nothing.
	/// </summary>
	public void SetProgress(float progress, bool notify = false) {
		bool wasComplete = IsComplete();
		this.progress = Mathf.Clamp(progress, 0f, 100f);
		if (wasComplete || !IsComplete() || GameController.Instance == null || !GameController.Instance.GetGameStarted())
			return;
		if (controller != null)
			controller.Log("Mission " + id + " completed");
		GameController.Instance.TrackEvent("MISSION", "MISSION_COMPLETED", GetAnalyticsName());
		if (MissionNotification.instance != null)
			MissionNotification.instance.Show(this);
	}

	public float GetProgress() {
		return progress;
	}

	/// <summary>
	/// Marks a mission already done in this level's save data; nothing is reported.
	/// </summary>
	public void CompleteMission() {
		progress = 100f;
	}

	public bool IsComplete() {
		return progress >= 100f;
	}

	protected void SetMissionFailed(bool failed) {
		this.failed = failed;
	}

	public bool IsFailed() {
		return failed;
	}

	/// <summary>
	/// The value shown in the mission text, usually the goal.
	/// </summary>
	protected void SetMissionName(string name) {
		missionName = name;
	}

	/// <summary>
	/// The localized mission text T_MISSION_TEXT_id with {0} replaced by the mission name.
	/// </summary>
	public string GetName() {
		return galrerel.Language.Get("T_MISSION_TEXT_" + id).Replace("{0}", missionName);
	}

	public string GetIconName() {
		return "spr_MissionIcon" + id;
	}

	public int GetID() {
		return id;
	}

	public void SetID(int id) {
		this.id = id;
	}

	public void SetMissionController(MissionController controller) {
		this.controller = controller;
	}

	public object Clone() {
		return MemberwiseClone();
	}
}
