/*
 * Replaces the pack's fixed costume slots with a looping parade of swimmers, one for each costume
 * in turn. SpawnPackageItems creates the bookkeeping collections and hides the prefab template.
 * The base UpdateData calls it before UpdatePackageData, which needs those lists to gather the
 * costumes and start SwimPreview. Every swimPreviewDelay seconds the coroutine takes a pooled copy
 * of the prefab and dresses it. It then tweens the copy from the start to the end position over
 * swimPreviewDuration along a random height curve. Finished swimmers clean up after themselves,
 * and ClearSwimPreview tears down whatever remains when the preview goes back to the pool.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Shop.Packages.Unlockables;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
	public class SwimmingPackPreview : CostumePackPreview
	{
		[Header("Swimming Preview")]
		[VerifyNotNull]
		[SerializeField]
		private GameObject swimPreviewPrefab;

		[SerializeField]
		private float swimPreviewDuration = 2.0f;
		[SerializeField]
		private float swimPreviewDelay = 0.50f;

		[SerializeField]
		[VerifyNotNull]
		private Transform swimPreviewContainer;

		[VerifyNotNull]
		[SerializeField]
		private Transform swimStartPosition;
		[SerializeField]
		[VerifyNotNull]
		private Transform swimEndPosition;

		/// <summary>
		/// At least 2 samples keep the key spacing divisor curveSamples - 1 above zero.
		/// </summary>
		[SerializeField]
		[UnityEngine.Range(2, 6)]
		private int curveSamples = 3;
		/// <summary>
		/// RandomRange draws from these limits for the start height, each curve key and the end
		/// height.
		/// </summary>
		[SerializeField]
		private MinMaxFloat swimHeightOffsetLimits;
		[SerializeField]
		private bool showDebugLines;

		/// <summary>
		/// Live swimmers, their tweens and their curves are tracked so ClearSwimPreview can undo
		/// them.
		/// </summary>
		private List<GameObject> swimPreviewInstances;
		private List<CostumeItem> swimPreviewUnlockables;
		private List<AbstractGoTween> swimTweenInstances;
		private elbeRo.General.Coroutine swimPreviewRoutine;
		private int swimPreviewIndex;

		private Dictionary<Transform, AnimationCurve> animationCurveMapping;

		protected override void SpawnPackageItems()
		{
			swimPreviewInstances = new List<GameObject>();
			swimPreviewUnlockables = new List<CostumeItem>();
			swimTweenInstances = new List<AbstractGoTween>();

			animationCurveMapping = new Dictionary<Transform, AnimationCurve>();

			// The prefab is only a template; each pooled copy is activated explicitly.
			swimPreviewPrefab.SetActive(false);
		}

		protected override void UpdatePackageData()
		{
			base.UpdatePackageData();

			// Costumes keep the package's order, which sets the parade order.
			List<AbstractUnlockable> costumeItems = package.Unlockables.FindAll(u => u is CostumeItem);

			for (int i = 0; i < costumeItems.Count; i++)
			{
				swimPreviewUnlockables.Add(costumeItems[i] as CostumeItem);
			}

			swimPreviewRoutine = elbeRo.General.Coroutine.Create(SwimPreview(), true);
		}

		protected override void UpdateBuffDisplay()
		{
			base.UpdateBuffDisplay();

			if (buffsDisplay)
			{
				// Buff stats are hidden for this preview.
				buffsDisplay.SetActive(false);
			}
		}

		private IEnumerator SwimPreview()
		{
			while (true)
			{
				GameObject go = elbeRo.Pooling.GameObjectPool.Instantiate(swimPreviewPrefab, swimPreviewContainer);
				go.SetActive(true);
				go.transform.localPosition = (swimStartPosition.localPosition + (Vector3.up * swimHeightOffsetLimits.RandomRange()));
				go.transform.localRotation = swimStartPosition.localRotation;

				DolphinSpawner spawner = go.GetComponent<DolphinSpawner>();

				spawner.SetCostume(swimPreviewUnlockables[swimPreviewIndex].CostumeId); 

				swimPreviewIndex++;

				// Round robin: with three costumes the order is 0, 1, 2, 0, 1, and so on.
				if (swimPreviewIndex >= swimPreviewUnlockables.Count)
				{
					swimPreviewIndex = 0;
				}

				animationCurveMapping[go.transform] = new AnimationCurve();

				for (int c = 0; c < curveSamples; c++)
				{
					// Keys are evenly spaced over 0..1 with flat tangents. With 3 samples the
					// times are 0, 0.5 and 1, each with its own random height.
					animationCurveMapping[go.transform].AddKey(new Keyframe((float)c / (curveSamples - 1), swimHeightOffsetLimits.RandomRange(), 0.0f, 0.0f)); 
				}

				if (showDebugLines)
				{
					AnimationCurve curve = animationCurveMapping[go.transform];

					// Debug lines draw the world-space path in 100 segments and stay for one swim
					// duration.
					Vector3 lastPos = new Vector3(swimStartPosition.position.x, swimStartPosition.lossyScale.y * curve.Evaluate(0), swimStartPosition.position.z);
					Vector3 dirVec = swimEndPosition.position - swimStartPosition.position;

					Color randomColor = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);

					for (int c = 0; c < 100; c++)
					{
						Vector3 newPos = new Vector3(swimStartPosition.position.x + dirVec.x * (c / 100.0f), swimStartPosition.lossyScale.y * curve.Evaluate(c / 100.0f), swimStartPosition.position.z + dirVec.z * (c / 100.0f));

						Debug.DrawLine(lastPos, newPos, randomColor, swimPreviewDuration); 

						lastPos = newPos;
					}
				}

				GoTween tween = Go.to(go.transform, swimPreviewDuration, new GoTweenConfig().onUpdate(t =>
				{
					Transform transform = (t as GoTween).target as Transform;
					Vector3 pos = transform.localPosition;
					// The y position comes from this swimmer's curve at the elapsed fraction, 0 at
					// the start and 1 at the end.
					pos.y = animationCurveMapping[transform].Evaluate(t.totalElapsedTime / t.totalDuration);
					transform.localPosition = pos;

				}).localPosition((swimEndPosition.localPosition) + (Vector3.up * swimHeightOffsetLimits.RandomRange()), isRelative: false).onComplete(t =>
				{
					// A finished swimmer returns to the pool and is removed from every tracking
					// collection.
					GameObject g = ((t as GoTween).target as Transform).gameObject;

					swimTweenInstances.Remove(t);
					GameObjectPool.ReturnToPool(g);
					swimPreviewInstances.Remove(g);
					animationCurveMapping.Remove(g.transform);
				}));

				swimTweenInstances.Add(tween);
				swimPreviewInstances.Add(go);

				// With a 2-second swim and a 0.5-second delay, about four swimmers are on screen
				// at once.
				yield return new WaitForSeconds(swimPreviewDelay);
			}
		}

		private void ClearSwimPreview()
		{
			if (swimPreviewRoutine != null)
			{
				// The coroutine is killed first so no new swimmer spawns during cleanup.
				swimPreviewRoutine.KillCoroutine();
				swimPreviewRoutine = null;
			}

			for (int i = swimTweenInstances.Count - 1; i >= 0; i--)
			{
				swimTweenInstances[i].destroy();
			}

			swimTweenInstances.Clear();

			for (int i = swimPreviewInstances.Count - 1; i >= 0; i--)
			{
				GameObjectPool.ReturnToPool(swimPreviewInstances[i]);
			}

			swimPreviewInstances.Clear();
			swimPreviewUnlockables.Clear();
			animationCurveMapping.Clear();

			// Resetting the index makes the next pack start with its first costume.
			swimPreviewIndex = 0;
		}

		protected override void OnReturnedToPool()
		{
			base.OnReturnedToPool();

			// Runs after the base cleanup has dropped the timer subscriptions.
			ClearSwimPreview();
		}
	}
}
