/*
 * Carries a game object from a source to a target after an optional delay, and spawns a colored
 * visual effect and a sound when the trip starts. SetTarget stores the endpoints and the start
 * time. Update waits for that time, snaps the object to the source, derives a speed so the
 * straight trip takes travelTime, and picks a movement style from a raycast, the distance and the
 * upward angle. Each frame, Move advances the object itself in a straight line and drives the
 * effect's transform with the chosen processor. Coming within 0.1 units of the target ends the
 * trip, removes the effects and fires TargetReached.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mover : MonoBehaviour {
	/// <summary>
	/// Arguments match what Update passes on arrival: the mover's own object, a zero delay and a
	/// destroy flag of true.
	/// </summary>
	public delegate void OnTargetReachedCallback(GameObject toRemove, float delay, bool destroy);
	public OnTargetReachedCallback TargetReached;

	private delegate void MovementProcessor(Transform tr);

	[Header("Parabola movement settings")]
	[MinMaxRange(10, 50)]
	public MinMaxRange parabolaArcHeight;

	private float accumTime;
	private float arcHeight = 10;
	/// <summary>
	/// Maps each MovementType to the routine that positions the effect transform; Awake fills it,
	/// and Dictionary.Add throws on duplicate keys, so InitializeMovementProcessors cannot run
	/// twice on one instance.
	/// </summary>
	private Dictionary<MovementType, MovementProcessor> processors = new Dictionary<MovementType, MovementProcessor>();

	private bool finished;
	private Vector3 lastSpiralPosition;
	private Transform midPoint;
	private Color32 moverColor;
	private GameObject source;
	private float speed;
	private bool started;
	private Transform target;
	private float timeToStart;
	private float travelTime;

	private EffectManager effectManager;
	private MatchController matchController;
	private MovementType selected;
	private AudioSource moverSfx;
	private GameObject moverVfx;


	public LayerMask collidesWithMask = -1;
	public float distanceForMinArc = 10;
	public float distanceForMaxArc = 100;
	[Header("Spiral movement settings")]
	public float spiralMaximumAngle = 20;
	public float spiralMaximumDistance = 60;
	[Header("Straight movement settings")]
	public float straightMaximumDistance = 10;

	void Awake() {
		matchController = SceneController.instance.matchController;
		effectManager = matchController.effectManager;

		InitializeMovementProcessors();
	}

	internal void InitializeMovementProcessors() {
		processors.Add(MovementType.Straight, ProcessStraightMovement);
		processors.Add(MovementType.Parabola, ProcessParabolaMovement);
		processors.Add(MovementType.Spiral, ProcessSpiralMovement);
	}

	/// <summary>
	/// Only the destination changes; speed is not recomputed, so the rest of the trip runs at the
	/// speed derived for the old target.
	/// </summary>
	public void SetMidPointAsTarget() {
		target = midPoint;
	}

	public void SetTarget(GameObject source, Transform midPoint, Transform target, Color32 moverColor,
		float travelTime=3.0f, float delay=0.0f) {
		
		finished = false;
		started = false;
		
		this.midPoint = midPoint;
		this.moverColor = moverColor;
		this.travelTime = travelTime;
        
		this.source = source;
		this.target = target;
        
		// The start time is absolute: a delay of 2 set at time 10 starts the trip at the first
		// Update at or after time 12.
		timeToStart = Time.time + delay;
	}
	
	void Update() {
		if(finished) {
			return;
		}

        
		if(started) {
			Move();

			if(Vector3.Distance(transform.position, target.position) < 0.1f){
				finished = true;
				DestroyEffects();
			
				if(TargetReached != null) {
					TargetReached(gameObject, 0f, true);
				}
			}else if(!IsMoverRequired() && moverVfx != null) {
				DestroyEffects();
			}
		}else if(timeToStart <= Time.time){
			started = true;

			Vector3 pos = source.transform.position;
			transform.position = pos;
            
			// Speed comes from the straight-line distance, e.g. 30 units over a travelTime of 3
			// gives 10 units per second; MoveTowards never overshoots, so arrival is checked by
			// distance.
			speed = (target.position - pos).magnitude / travelTime;
            
			moverVfx = effectManager.SpawnMoverEffect(transform.position, moverColor);
			moverSfx = GameManager.instance.audioManager.PlaySfx(Assets.fx.transportToStart, transform.position);

			SelectBestMovement();
		}
	}

	private void DestroyEffects() {
		Destroy(moverVfx);

		if(moverSfx != null) {
			Destroy(moverSfx.gameObject);
		}
	}

	private void SelectBestMovement() {
		Vector3 from = source.transform.position;
		// Aims half a unit above the target pivot, so the ray and the distance use that raised
		// point.
		Vector3 to = target.position + Vector3.up * 0.5f;
		float distance = (to - from).magnitude;
		RaycastHit hit;
		
		bool wallFacing = Physics.Raycast(from, to - from, out hit, distance, collidesWithMask);
		bool facingUp = AIHelpers.IsFacing(Vector3.up, to, from, spiralMaximumAngle);

		// Any hit on collidesWithMask between the two points forces a parabola so the effect arcs
		// over it; otherwise short trips go straight, trips facing upward within
		// spiralMaximumDistance spiral, and the rest use a parabola.
		if(wallFacing) {
			SelectParabolaMovement(distance);
		}else if(distance <= straightMaximumDistance) {
			SelectStraightMovement();
		}else if(facingUp && distance <= spiralMaximumDistance) {
			SelectSpiralMovement();
		}else{
			SelectParabolaMovement(distance);
		}
	}

	private void Move() {
		// The object itself always moves straight; the chosen style shapes only the path of the
		// visual effect, and that step is skipped once the effect is gone.
		ProcessStraightMovement(transform);

		if(moverVfx == null) {
			return;
		}

		Dictionary<MovementType, MovementProcessor>.Enumerator iter = processors.GetEnumerator();
		while(iter.MoveNext()) {
			var item = iter.Current;
        
			if(selected == item.Key) {
				item.Value(moverVfx.transform);
			}
		}
	}

	private void ProcessStraightMovement(Transform tr) {
		tr.position = Vector3.MoveTowards(tr.position, target.position, speed * Time.deltaTime);
	}

	private void ProcessParabolaMovement(Transform tr) {
         // accumTime accumulates across frames, so the fraction runs from 0 to 1 over travelTime
         // seconds and is clamped at 1.
         accumTime += Time.deltaTime;
         float fraction = Mathf.Clamp(accumTime / travelTime, 0, 1);
         tr.position = MathUtils.GetParabolaPosition(source.transform.position, target.transform.position, arcHeight, fraction);
	 }

	private void ProcessSpiralMovement(Transform tr) {
		float rotationSpeed = 1f;
		float spiralWidth = 1f;
		float angle = 0;
		// Each call offsets the last point by one unit along X (angle is 0), rotates it about Y by
		// one radian, then places the effect one unit from the mover along that point's normalized
		// direction.
		Vector3 pos = lastSpiralPosition;
		
		pos.x += spiralWidth * Mathf.Cos(angle);
		pos.z += spiralWidth * Mathf.Sin(angle);
		
		var newX = pos.x * Mathf.Cos(rotationSpeed) + pos.z * Mathf.Sin(rotationSpeed);
		var newZ = -pos.x * Mathf.Sin(rotationSpeed) + pos.z * Mathf.Cos(rotationSpeed);
		
		pos.x = newX;
		pos.z = newZ;
		
		lastSpiralPosition = pos;
		tr.position = transform.position + pos.normalized * rotationSpeed;
	}

	private void SelectParabolaMovement(float distance) {
		selected = MovementType.Parabola;
		// Linear blend over distanceForMinArc to distanceForMaxArc: with 10 and 100, a distance of
		// 55 gives scale 0.5 and a height of 30 for a 10 to 50 range; scale is not clamped, so
		// distances outside that span give heights outside the range.
		float scale = (distance - distanceForMinArc) / (distanceForMaxArc - distanceForMinArc);
		arcHeight = parabolaArcHeight.rangeEnd * scale + parabolaArcHeight.rangeStart * (1 - scale);
	}

	private void SelectSpiralMovement() {
		selected = MovementType.Spiral;
		// Seeds the spiral state from the mover's world position at the moment of selection.
		lastSpiralPosition = transform.position;
	}

	private void SelectStraightMovement() {
		selected = MovementType.Straight;
	}

	/// <summary>
	/// True in every match stage except AfterPoint and EndCountdown.
	/// </summary>
	private bool IsMoverRequired() {
		return matchController.matchStage != MatchStage.AfterPoint 
		&& !(matchController.matchStage == MatchStage.EndCountdown);
	}
}
