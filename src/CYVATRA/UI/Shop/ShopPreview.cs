/*
 * Drives the costume preview in the shop. While enabled it is reachable through Current, and it
 * keeps the DolphinSpawner on the same object in step with costume changes. Selecting a shop item
 * flies a trail from the item to the preview's screen position. When the trail arrives it plays
 * the costume's choose sound, puts that costume on the spawner, spawns an effect and finally calls
 * onComplete with param.
 */
using System;
using elbeRo;
using elbeRo.Legacy;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using UnityEngine;
using CYVATRA.Pooling;
using CYVATRA.Shop;
using CYVATRA.UI.Shop;
using CYVATRA.Legacy;
using elbeRo.Pooling;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/Shop/Shop Preview")]
    public sealed class ShopPreview : elbeRo.General.CachedMonoBehaviour
    {
		public static ShopPreview Current { get; private set; }
		
        [SerializeField]
        private GameObject Effect;
        
        [SerializeField]
        private GameObject Trail;

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Subscribed here and removed in OnDisable, so a disabled preview does not react to
            // costume changes.
            CostumeManager.OnCostumeChanged += HandleCostumeChanged;

			Current = this;
        }

        private void OnDisable()
        {
			// Clears Current only if it still points here, so disabling an older preview after a
			// newer one was enabled leaves the newer one in place.
			if (Current == this)
				Current = null;
			
            CostumeManager.OnCostumeChanged -= HandleCostumeChanged;
        }

        void HandleCostumeChanged(CYVATRA.Game.Costumes.CostumeItem newCostume)
        {
            DolphinSpawner spawner = GetComponent<DolphinSpawner>();
            spawner.SetCostume(newCostume.CostumeId);
        }

        public void OnSelectItem(ShopItem item, Action<object> onComplete = null, object param = null)
        {
            // The trail is parented to the Menu that contains the item, and it starts at the
            // item's world position with the template's scale.
            GameObject trailInstance = GameObjectPool.Instantiate(Trail, item.gameObject.GetComponentInParent<elbeRo.UI.Window.Menu>().transform);
            trailInstance.transform.position = item.cachedTransform.position;
            trailInstance.transform.localScale = Trail.transform.localScale;

            // The preview's position is projected to the viewport by the main camera and back into
            // world space by the camera for the trail's layer, so the trail ends over the preview
            // on screen.
            Vector3 targetPosition = Camera.main.WorldToViewportPoint(cachedTransform.position);
            targetPosition = NGUITools.FindCameraForLayer(Trail.layer).ViewportToWorldPoint(targetPosition);

            // A GoKit tween lasting 0.5 seconds; on completion the trail's particles, children
            // included, stop emitting and the selection result runs.
            Go.to(trailInstance.transform, 0.5f, 
                new GoTweenConfig()
                    .position(targetPosition)
                    .onComplete(goTween =>
                    {
                        ParticleSystem trailParticle = trailInstance.GetComponent<ParticleSystem>();
                        trailParticle.Stop(true);

                        OnCompleteTrail(item, onComplete, param);
                    }));
        }

        private void OnCompleteTrail(ShopItem item, Action<object> onComplete = null, object param = null)
        {
            // A missing item skips the audio, costume and effect, but onComplete still runs below.
            if(item)
            {
                item.Costume.CostumePrefab.PlayAudio(DolphinAudio.Choose);

                DolphinSpawner spawner = GetComponent<DolphinSpawner>();
                spawner.SetCostume(item.Costume.CostumeId);

                if(Effect)
                {
                    // Uses the same viewport mapping as the trail, here through the UI camera for
                    // the effect's layer.
                    Vector3 targetPosition = Camera.main.WorldToViewportPoint(cachedTransform.position);
                    targetPosition = UICamera.FindCameraForLayer(Effect.layer).cachedCamera.ViewportToWorldPoint(targetPosition);

                    // Spawned from the pool under the item's Menu with the template's rotation and
                    // scale.
                    GameObject instance = GameObjectPool.Instantiate(Effect, item.gameObject.GetComponentInParent<elbeRo.UI.Window.Menu>().transform);
                    instance.transform.position = targetPosition;
                    instance.transform.rotation = Effect.transform.rotation;
                    instance.transform.localScale = Effect.transform.localScale;
                }
                else
                {
                    Debug.LogWarning("ShopPreview: OnCompleteTrail: effect prefab is missing!");
                }
            }
            else
            {
                Debug.LogWarning("ShopPreview: OnCompleteTrail: shop item is missing!");
            }

            if(onComplete != null)
            {
                onComplete(param);
            }
        }
    }
}
