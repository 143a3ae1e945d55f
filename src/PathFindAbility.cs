using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using System;

[TargetRefresh(refreshType = RefreshMask.Update), Ability.Prefix("Поиск пути", "Must have для ботов", Ability.PrefixAttribute.PrefixType.Show), RequireComponent(typeof(Seeker))]
public class PathFindAbility : PassiveAbility {

	private UnityEngine.Object targetRequester;
	public Transform target { get; private set;}
	public Transform targetReachedTransform;

	private bool canMoveOnWater;

	public bool needToLookAtTarget = false;

	/** Graph mask used when searching for paths.
	* \see Pathfinding.NNConstraint.graphMask
	*/
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public int graphMask = -1;

	/** Determines how often the agent will search for new paths (in seconds) */
	public float repathRate = 0.5f;

	/** Cached Seeker component */
	protected Seeker seeker;

	/** Cached Transform component */
	protected Transform tr;
	
	/** Only when the previous path has been returned should a search for a new path be done.
	*/
	public bool canSearch = true;

	public bool canMove = true;

	public float speed = 3;

	public float turningSpeed = 5;

	/** Slow down factor.
	* The velocity will be scaled by Mathf.Min(remainingDistanceToEnd / slowdownDistance, 1).
	*/
	public float slowdownDistance = 0.6F;

	/** Pick next waypoint when distance to current waypoint is lower than this */
	public float pickNextWaypointDist = 2;

	/** Distance along the path to check for the next point to move towards. */
	public float forwardLook = 1f;

	public float maxPointsDist = 1.1f;

	public bool closestOnPathCheck = true;

	protected float minMoveScale = 0.05f;
	private bool startHasRun = false;
	private Coroutine searchCoroutine;

	/// <summary>
	/// -9999 lets the first TrySearchPath pass the repathRate check at once.
	/// </summary>
	protected float lastRepath = -9999;

	protected bool canSearchAgain = true;
	
	protected Path path;

	/** Current index in the path which is current target */
	protected int currentWaypointIndex = 0;

	public Action OnWaypointReached;
	public bool targetReached;

	/// <summary>
	/// -9999 keeps the 0.3 s window in OnPathComplete closed until a waypoint has been passed.
	/// </summary>
	protected float lastFoundWaypointTime = -9999;
	protected Vector3 lastFoundWaypointPosition;
	public float endReachedDistance = 0.2f;

	[NonSerialized]
	internal Vector3 moveDirection;
	public Action onTargetReached;

	#region interface functions

	/// <summary>
	/// -1 means no path; otherwise this is the number of path points.
	/// </summary>
	public int pathLenth {
		get {
			return path != null ? path.vectorPath.Count : -1;
		}
	}

	public int CurrentWaypointIndex {
		get {
			return currentWaypointIndex;
		}
	}
	
	/** True if the character has reached, or almost reached the target.
	*/
	public bool TargetReached {
		get {
			return targetReached;
		}
	}

	#endregion interface functions

	#region unity functions

	public override void AbilityAwake() {
		seeker = GetComponent<Seeker>();
		tr = animal.transform;
		if (targetReachedTransform == null) {
			targetReachedTransform = tr;
		}
		CheckState();
	}

	public void Start() {
		startHasRun = true;
		OnActivate();
	}

	protected override void OnActivate() {
		base.OnActivate();
		lastRepath = -9999;
		canSearchAgain = true;
		
		lastFoundWaypointPosition = GetFeetPosition();
		// Before Start, only the timers are reset. Start calls this again to attach the callback
		// and the search loop.
		if (startHasRun) {
			seeker.pathCallback += OnPathComplete;
			searchCoroutine = StartCoroutine(RepeatTrySearchPath());
		}
	}

	protected override void OnDeactivate() {
		base.OnDeactivate();

		// A request still in progress is marked as errored, and OnPathComplete drops errored
		// paths.
		if (seeker != null && !seeker.IsDone()) {
			seeker.GetCurrentPath().Error();
		}

		if (path != null) {
			// Paths are reference counted, so the claim taken in OnPathComplete is released here.
			path.Release(this);	
		}
		path = null;
		if (seeker != null) {
			seeker.pathCallback -= OnPathComplete;
		}

		if (searchCoroutine != null) {
			StopCoroutine(searchCoroutine);
		}
	}

	public void OnStop() {
		OnDeactivate();
	}

	protected IEnumerator RepeatTrySearchPath() {
		while (true) {
			float v = TrySearchPath();
			yield return new WaitForSeconds(v);
		}
	}

	/** Tries to search for a path every #repathRate seconds.
	* \see TrySearchPath
	*/
	public float TrySearchPath() {
		// Returns the wait before the next try: repathRate after a search, otherwise the
		// remainder. E.g. with rate 0.5 and the last search 0.2 s ago, it waits 0.3 s, never below
		// 0.
		if (Time.time - lastRepath >= repathRate && canSearchAgain && canSearch && target != null) {
			SearchPath();
			return repathRate;
		} else {
			float v = repathRate - (Time.time - lastRepath);
			return v < 0 ? 0 : v;
		}
	}
	
	public void SetTarget (UnityEngine.Object requester, Transform newTarget) {
		// check does it differs?
		var requesterChanged = (requester == null || requester != targetRequester);
		var targetTransformChanged = newTarget != target;
		
		// nullify targetreached if it differs
		if (requesterChanged || targetTransformChanged) {
			targetReached = false;
		}
		
		target = newTarget;
		targetRequester = requester;
	}

	/** Requests a path to the target.
	* \see OnPathComplete
	*/
	public virtual void SearchPath () {
		if (target == null) throw new System.InvalidOperationException("Target is null");
		lastRepath = Time.time;
		
		// This is where we should search towards
		Vector3 targetPosition = target.position;
		
		// Blocks new searches until OnPathComplete answers.
		canSearchAgain = false;
		seeker.StartPath(GetFeetPosition(), targetPosition, null, graphMask);
	}

	/** Requests a path to the target.
	* \see OnPathComplete
	*/
	public virtual void SearchPath (Vector3 start) {
		if (target == null) throw new System.InvalidOperationException("Target is null");
		lastRepath = Time.time;
		
		// This is where we should search towards
		Vector3 targetPosition = target.position;
		
		canSearchAgain = false;
		seeker.StartPath(start, targetPosition, null, graphMask);
	}

	public virtual void OnTargetReached() {
		if (onTargetReached != null) {
			onTargetReached();
		}
	}

	/** Called when a requested path has finished calculation.
	* A path is first requested by #SearchPath, it is then calculated, probably in the same or the next frame.
	* Finally it is returned to the seeker which forwards it to this function.
	*/
	public virtual void OnPathComplete (Path _p) {
		if(animal.name.EndsWith("0")) {

		}
		ABPath p = _p as ABPath;
		if (p == null) throw new System.Exception("This function only handles ABPaths, do not use special path types");
		
		// Re-enabled even for errored paths, so the repeat loop keeps retrying.
		canSearchAgain = true;
		
		//Claim the new path (This is for paths with ReferenceCounting)
		p.Claim(this);
		
		// Path couldn't be calculated of some reason.
		// More info in p.errorLog (debug string)
		if (p.error) {
			p.Release(this);
			return;
		}
		
		// The old path is released only after the new one has been claimed.
		if (path != null) path.Release(this);
		path = p;
		
		currentWaypointIndex = 0;
		
		// A path with no requester always restarts movement.
		if(targetRequester == null) {
			targetReached = false;
		}

		if (closestOnPathCheck) {
			// Counts from the waypoint passed within the last 0.3 s, else from the path start. One
			// CalculateVelocity call per pickNextWaypointDist lets the index catch up; e.g. 5
			// units at 2 gives 2 steps, so 3 calls.
			Vector3 p1 = Time.time - lastFoundWaypointTime < 0.3f ? lastFoundWaypointPosition : p.originalStartPoint;
			Vector3 p2 = GetFeetPosition();
			Vector3 dir = p2 - p1;
			float magn = dir.magnitude;
			dir /= magn;
			int steps = (int)(magn/pickNextWaypointDist);
			
			for (int i = 0; i <= steps; i++) {
				CalculateVelocity(p1);
				p1 += dir;
			}
		}
	}

	public virtual Vector3 GetFeetPosition() {
		return transform.position;
	}

	public virtual void Update ()
	 {
		if (!canMove) {
			return;
		}
		
		var velocity = CalculateVelocity(GetFeetPosition());
		moveDirection = tr.InverseTransformDirection(targetDirection).X() + tr.InverseTransformDirection(velocity).Z();
		if (target != null) {
                    // Adds 0.2 × the height gap to the target as vertical movement; e.g. a target
                    // 1 unit higher adds 0.2.
                    moveDirection += Vector3.up * ( target.position.y - transform.position.y) * 0.2f;
                }
	}

	#endregion

	/// <summary>
	/// Squared XZ distance that ignores height. It is compared with squared thresholds, so no
	/// square root is needed.
	/// </summary>
	protected float XZSqrMagnitude (Vector3 a, Vector3 b) {
		float dx = b.x-a.x;
		float dz = b.z-a.z;
		return dx*dx + dz*dz;
	}

	protected Vector3 targetPoint;
	protected Vector3 targetDirection;

	/** Calculates velocity vector. */
	protected Vector3 CalculateVelocity (Vector3 currentPosition) {
		if(animal.name.EndsWith("0")) {

		}
		//No path, cant move or target is missing
		if (target == null || targetReachedTransform == null || path == null || path.vectorPath == null || path.vectorPath.Count == 0) {
			return Vector3.zero;
		}
		
		var vPath = path.vectorPath;

		// Prepends the current position so a segment [index-1, index] always exists. This changes
		// the path's own list.
		if (vPath.Count == 1) {
			vPath.Insert(0, currentPosition);
		}
		
		// Keeps the index within [1, Count-1] so index-1 stays valid.
		if (currentWaypointIndex >= vPath.Count) { currentWaypointIndex = vPath.Count-1; }
		if (currentWaypointIndex <= 1) currentWaypointIndex = 1;
		
		while (true) {
			if (currentWaypointIndex < vPath.Count-1) {
				//There is a "next path segment"
				float dist = XZSqrMagnitude(vPath[currentWaypointIndex], currentPosition);
				// Skips every waypoint closer than pickNextWaypointDist in XZ (e.g. 2 units, 4
				// squared). The last waypoint is never skipped.
				if (dist < pickNextWaypointDist*pickNextWaypointDist) {
					lastFoundWaypointPosition = currentPosition;
					lastFoundWaypointTime = Time.time;
					currentWaypointIndex++;
					if (OnWaypointReached != null)
						OnWaypointReached();
				} else {
					break;
				}
			} else {
				break;
			}
		}
		
		//Direction to the next waypoint
		Vector3 dir = vPath[currentWaypointIndex] - vPath[currentWaypointIndex-1];

		Vector3 targetPosition = CalculateTargetPoint (currentPosition, vPath[currentWaypointIndex-1], vPath[currentWaypointIndex]);
		dir = targetPosition-currentPosition;
		dir.y = 0;
		float targetDist = dir.magnitude;

		// Remaining distance is the straight XZ gap from targetReachedTransform (own transform by
		// default) to target, not the length along the path.
		Vector3 distDir = targetReachedTransform.position.XZ() - target.position.XZ();

		float pathRemainingDistance = distDir.magnitude;

		// E.g. 0.3 remaining with slowdownDistance 0.6 gives half speed.
		float remainder = Mathf.Clamp01(pathRemainingDistance/slowdownDistance);

		targetDirection = dir;
		targetPoint = targetPosition;
		// Arrival needs the last segment and a gap within endReachedDistance. Once targetReached
		// is set, here or by a caller, movement stops. OnTargetReached fires only on the change
		// here.
		if (targetReached || currentWaypointIndex == vPath.Count-1 && pathRemainingDistance <= endReachedDistance) {
			if (!targetReached) {
				targetReached = true;
				OnTargetReached ();
			}

			if (target != null && needToLookAtTarget) {
				return new Vector3(0, Vector3.Angle(tr.forward, target.position - tr.position));
			}

			return Vector3.zero;
		} else {
			Vector3 forwardL = tr.forward;

			float dot = Vector3.Dot(dir.normalized, forwardL);

			// Speed follows how well facing matches the direction, at least minMoveScale before
			// slowdown. The clamp allows at most the remaining distance per two frames.
			float speedLerp = Mathf.Max (dot, minMoveScale)*remainder;
			if (Time.deltaTime > 0) {
				speedLerp = Mathf.Clamp(speedLerp, 0, pathRemainingDistance / (Time.deltaTime * 2));
			}
			return forwardL * speedLerp;

		}
	}

	/** Rotates the character towards the specified \a dir direction around the Y (up) axis.
	 */
	protected virtual void RotateTowards (Vector3 dir) {
		if (dir == Vector3.zero) return;
		
		var rotation = tr.rotation;
		var to = Quaternion.LookRotation(dir);

		//Rotate from current to target direction
		rotation = Quaternion.Slerp (rotation, to, turningSpeed * Time.deltaTime);
		
		//Keep the Z rotation and X rotation axes, calculate the movement plane using the y axis.
		Vector3 euler = rotation.eulerAngles;
		// Only yaw is kept, so the unit never pitches or rolls.
		euler.z = 0;
		euler.x = 0;
		rotation = Quaternion.Euler (euler);
		
		tr.rotation = rotation;
	}

	/** Returns a point on the segment from \a a to \a b, #forwardLook world units ahead of the point closest to \a p.
	 */
	protected Vector3 CalculateTargetPoint (Vector3 p, Vector3 a, Vector3 b) {
		// a and b are flattened to p's height so the projection is horizontal.
		a.y = p.y;
		b.y = p.y;
		
		float magn = (a-b).magnitude;
		// A zero-length segment returns its start, which avoids dividing by zero below.
		if (magn == 0) {
			return a;
		}
		
		// The lookahead shrinks by the off-path distance; e.g. forwardLook 1 with p 0.4 off the
		// path moves 0.6 along it. On a 2-unit segment that adds 0.3 to the factor, clamped to 1.
		float closest = Mathf.Clamp01(VectorMath.ClosestPointOnLineFactor (a,b,p));
		Vector3 point = (b-a)*closest + a;
		
		//Distance along the path
		float dist = (point-p).magnitude;

		{
			//Distance along the path to the clamped lookahead point, defaults to the endpoint of the path segment
			float prevDist = Mathf.Clamp(forwardLook - dist, 0, forwardLook) ;
			
			//Inverse lerp to get a closest value from 0 to 1
			float prevClosest = prevDist/(magn);
			
			//Calculate the new closest value by moving
			prevClosest = Mathf.Clamp01 (prevClosest + closest);
			
			//Interpolate to get the new point along the path.
			return (b-a)*prevClosest + a;
		}
	}

	/** Enables or disables a particular tag.
	 * \note For a list of tags, look in the inspector for the AstarPath object and see Tag Names under the Settings section.
	 */
	public void SetTagAvailability (string tag, bool canMove) {
		// Finds the tag index by name among A* tag names, then sets or clears that bit; e.g. index
		// 3 is bit 8. An unknown name logs an error and leaves the mask unchanged.
		int currentTags = seeker.traversableTags;
		string[] tags = AstarPath.FindTagNames();

		int tagIndex = -1;
		for (int i=0;i<tags.Length;i++) {
			if (tags[i].Equals (tag)) {
				tagIndex = i;
				break;
			}
		}
		
		if (tagIndex >= 0) {
			int mask = 1 << tagIndex;
			int noInvert = ~mask;
			
			int removed = currentTags & ~(1 << tagIndex);
			int noInvert2 = currentTags | (1 << tagIndex);
			
			seeker.traversableTags = canMove ? (currentTags | (1 << tagIndex)) : ((currentTags) & ~(1 << tagIndex));
		} else {
			Debug.LogError ("Тэг A* " + tag + " не найден!");
		}
	}
}
