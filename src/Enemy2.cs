/*
 * Moves an enemy along a path from the A* Pathfinding Project's Seeker and can tint its meshes.
 * Start calls SetTarget with the position of Main.target, and SetTarget calls RecalculatePath,
 * which starts an asynchronous path search. When the search ends, the Seeker calls back into
 * OnPathComplete. OnPathComplete keeps the new path and works out which waypoint to follow from,
 * given how far the enemy has moved since the search began. SetColor can be called at any time and
 * fades the tint of every child mesh over one second.
 */
using System;
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class Enemy2 : MonoBehaviour
	{
		private float nextRepath;

		private Vector3 target;

		private Path path;

		private List<Vector3> vectorPath;

		/// <summary>
		/// Index into vectorPath of the waypoint currently followed; set to 0 when a path arrives
		/// or fails.
		/// </summary>
		private int wp;

		private Seeker seeker;

		public float repathRate = 1f;

		private bool canSearchAgain = true;

		public float moveNextDist = 1f;

		private MeshRenderer[] rends;

		private int index;

		/// <summary>
		/// Caches the Seeker that RecalculatePath needs, so it must run before any path request.
		/// </summary>
		public void Awake()
		{
			this.seeker = base.GetComponent<Seeker>();
		}

		public void Start()
		{
			this.SetTarget(Main.target.transform.position);
		}

		public void SetTarget(Vector3 target)
		{
			this.target = target;
			this.RecalculatePath();
		}

		/// <summary>
		/// The renderer list is collected on the first call and reused, so child meshes added later
		/// are not tinted. For each renderer, a legacy clip is built with linear curves over one
		/// second, from the current _TintColor red, green and blue to the target values; alpha is
		/// left alone. Reading .material gives each renderer its own material instance.
		/// </summary>
		public void SetColor(Color col)
		{
			if (this.rends == null)
			{
				this.rends = GetComponentsInChildren<MeshRenderer>();
			}
			for (int i = 0; i < this.rends.Length; i++)
			{
				MeshRenderer meshRenderer = this.rends[i];
				Color color = meshRenderer.material.GetColor("_TintColor");
				AnimationCurve curveR = AnimationCurve.Linear(0f, color.r, 1f, col.r);
				AnimationCurve curveG = AnimationCurve.Linear(0f, color.g, 1f, col.g);
				AnimationCurve curveB = AnimationCurve.Linear(0f, color.b, 1f, col.b);
				AnimationClip animationClip = new AnimationClip();
				animationClip.legacy = true;
				animationClip.SetCurve(string.Empty, typeof(Material), "_TintColor.r", curveR);
				animationClip.SetCurve(string.Empty, typeof(Material), "_TintColor.g", curveG);
				animationClip.SetCurve(string.Empty, typeof(Material), "_TintColor.b", curveB);
				// An Animation component is added only where missing, and the clip is stored again
				// under the same name on every call.
				Animation animation = meshRenderer.gameObject.GetComponent<Animation>();
				if (animation == null)
				{
					animation = meshRenderer.gameObject.AddComponent<Animation>();
				}
				animationClip.wrapMode = WrapMode.Once;
				animation.AddClip(animationClip, "ColorAnim");
				animation.Play("ColorAnim");
			}
		}

		public void RecalculatePath()
		{
			this.canSearchAgain = false;
			// Sets the next repath time to between 0.5 and 1.5 times repathRate from now, e.g. 0.5
			// to 1.5 seconds for the default rate of 1.
			this.nextRepath = Time.time + this.repathRate * (UnityEngine.Random.value + 0.5f);
			this.seeker.StartPath(transform.position, this.target, new OnPathDelegate(this.OnPathComplete));
		}

		/// <summary>
		/// Releases the previous path before claiming the new one, so the pooled path objects stay
		/// balanced.
		/// </summary>
		public void OnPathComplete(Path _p)
		{
			ABPath aBPath = _p as ABPath;
			this.canSearchAgain = true;
			if (this.path != null)
			{
				this.path.Release(this, false);
			}
			this.path = aBPath;
			aBPath.Claim(this);
			if (aBPath.error)
			{
				this.wp = 0;
				this.vectorPath = null;
			}
			else
			{
				// Projects the search's start point to the enemy's current height and measures how
				// far the enemy has moved since the request.
				Vector3 originalStartPoint = aBPath.originalStartPoint;
				Vector3 position = base.transform.position;
				originalStartPoint.y = position.y;
				float magnitude = (position - originalStartPoint).magnitude;
				this.wp = 0;
				this.vectorPath = aBPath.vectorPath;
				float dist = 0f;
				// Samples points on the line from the start point through the current position,
				// with dist stepping by 0.6 times moveNextDist while it is at most the moved
				// distance. For example, a moved distance of 1.5 with moveNextDist 1 gives dist 0,
				// 0.6 and 1.2. For each point, wp moves past every waypoint closer than
				// moveNextDist and stops at the last waypoint. The wp-- offsets the increment in
				// the inner loop, so the current waypoint is tested again.
				while (dist <= magnitude)
				{
					this.wp--;
					Vector3 point = originalStartPoint + (position - originalStartPoint) * dist;
					Vector3 waypoint;
					Vector3 offset;
					do
					{
						this.wp++;
						waypoint = this.vectorPath[this.wp];
						waypoint.y = point.y;
						offset = point - waypoint;
					}
					while (offset.sqrMagnitude < this.moveNextDist * this.moveNextDist && this.wp != this.vectorPath.Count - 1);
					dist += this.moveNextDist * 0.6f;
				}
			}
		}

		public void Update()
		{
		}
}
