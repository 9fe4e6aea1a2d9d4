using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world-map tour bus ("Map/Levels/TourBus"). A level's "Path n" dots lead to it from the n-th
/// level of its DB levelRequirement; the bus drives along unlocked paths from level to level and
/// calls back when it arrives.
/// </summary>
public class TourBus : MonoBehaviour
{
	private class Connection
	{
		public WorldMapLevel from;
		public WorldMapLevel to;
		public int path;
	}

	[SerializeField] private float speed = 4f;

	private List<Connection> connections = new List<Connection>();
	private List<Vector3> route = new List<Vector3>();
	private WorldMapLevel currentLevel;
	private WorldMapLevel destination;
	private Action onArrived;

	/// <summary>
	/// Reads the paths of the map's levels; levels the map has not given a code are left out.
	/// </summary>
	public void SeedConnectionList()
	{
		connections.Clear();
		WorldMapLevel[] levels = transform.parent.GetComponentsInChildren<WorldMapLevel>();
		foreach (WorldMapLevel level in levels)
		{
			string requirement = level.GetCode() == 0 ? null : DB.instance.GetItem(level.GetCode()).GetItemType().levelRequirement;
			if (string.IsNullOrEmpty(requirement))
				continue;
			string[] codes = requirement.Split(',');
			for (int i = 0; i < codes.Length && i < 3; i++)
			{
				int code;
				WorldMapLevel from = int.TryParse(codes[i], out code) ? Array.Find(levels, x => x.GetCode() == code) : null;
				if (from != null && level.GetPath(i).Count > 0)
					connections.Add(new Connection { from = from, to = level, path = i });
			}
		}
	}

	public void SetToLevel(WorldMapLevel level)
	{
		onArrived = null;
		route.Clear();
		currentLevel = level;
		transform.position = new Vector3(level.transform.position.x, level.transform.position.y, transform.position.z);
	}

	/// <summary>
	/// Returns true when the bus sets off. Without a way there (or already there) it is put at the
	/// level and onArrived runs at once.
	/// </summary>
	public bool SetDestination(WorldMapLevel level, Action onArrived)
	{
		List<Vector3> way = FindRoute(currentLevel, level);
		if (way == null)
		{
			SetToLevel(level);
			onArrived();
			return false;
		}
		route = way;
		destination = level;
		this.onArrived = onArrived;
		AudioController.Instance.PlaySound(SoundClip.BusMove);
		return true;
	}

	private void Update()
	{
		if (onArrived == null)
			return;
		Vector3 next = new Vector3(route[0].x, route[0].y, transform.position.z);
		transform.position = Vector3.MoveTowards(transform.position, next, speed * Time.deltaTime);
		if (transform.position != next)
			return;
		route.RemoveAt(0);
		if (route.Count > 0)
			return;
		Action arrived = onArrived;
		SetToLevel(destination);
		AudioController.Instance.PlaySound(SoundClip.BusStop);
		arrived();
	}

	/// <summary>
	/// Breadth-first over the unlocked paths; null when start and goal are the same or not joined.
	/// </summary>
	private List<Vector3> FindRoute(WorldMapLevel start, WorldMapLevel goal)
	{
		if (start == null || start == goal)
			return null;
		Dictionary<WorldMapLevel, Connection> via = new Dictionary<WorldMapLevel, Connection>();
		Queue<WorldMapLevel> open = new Queue<WorldMapLevel>();
		via[start] = null;
		open.Enqueue(start);
		while (open.Count > 0 && !via.ContainsKey(goal))
		{
			WorldMapLevel level = open.Dequeue();
			foreach (Connection c in connections)
			{
				WorldMapLevel other = c.from == level ? c.to : c.to == level ? c.from : null;
				if (other != null && !via.ContainsKey(other) && c.to.PathUnlocked(c.path))
				{
					via[other] = c;
					open.Enqueue(other);
				}
			}
		}
		if (!via.ContainsKey(goal))
			return null;
		// Dots run from the path's "from" level to its "to" level.
		List<Vector3> way = new List<Vector3>();
		for (WorldMapLevel level = goal; level != start; )
		{
			Connection c = via[level];
			List<Vector3> dots = new List<Vector3>(c.to.GetPath(c.path));
			if (level == c.from)
				dots.Reverse();
			dots.Add(level.transform.position);
			way.InsertRange(0, dots);
			level = level == c.to ? c.from : c.to;
		}
		return way;
	}
}
