/*
 * Parachute power-up. It attaches a pooled backpack to the target's Attach_Parachute child, found
 * at any depth, and adds the backpack to result. Nothing is added if no such child exists.
 */
using System.Collections.Generic;

using elbeRo.Extensions;
using elbeRo.Pooling;

using UnityEngine;

namespace CYVATRA.PowerUp
{
	/// <summary>
	/// Parachute.
	/// </summary>
	public class Parachute : PowerUpItem
	{
		[SerializeField]
		private GameObject backpack;

		/// <summary>
		/// Attachs to target.
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="result">Result.</param>
		public override void AttachToTarget(GameObject target, ref List<GameObject> result)
		{
            Transform attachTransform = target.transform.FindDeepChild("Attach_Parachute");

            if (attachTransform)
			{
				GameObject backpackInstance = GameObjectPool.Instantiate(backpack);
                backpackInstance.transform.parent = attachTransform;
				// The reset places the backpack exactly on the attach point, at its own scale.
				backpackInstance.transform.localPosition = Vector3.zero;
				backpackInstance.transform.localRotation = Quaternion.identity;
				backpackInstance.transform.localScale = Vector3.one;
				result.Add(backpackInstance);
			}
		}
	}
}
