/*
 * Turns trigger contacts into story events, counting only colliders that carry a
 * StoryPointInteractor. Entering raises OnStoryPointReached. Leaving first advances
 * StoryManager.Instance and then raises OnStoryPointLeft.
 */
using UnityEngine;

namespace TelviLin
{
    public class StoryPoint : MonoBehaviour
    {
        public delegate void StoryPointReached(StoryPointInteractor interactor);
        public event StoryPointReached OnStoryPointReached;
        public delegate void StoryPointLeft(StoryPointInteractor interactor);
        public event StoryPointLeft OnStoryPointLeft;



        void OnTriggerEnter(Collider other)
        {
            if (other.TryGetComponent(out StoryPointInteractor interactor))
            {
                Reached(interactor);
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent(out StoryPointInteractor interactor))
            {
                Left(interactor);
            }
        }

        protected virtual void Left(StoryPointInteractor interactor)
        {
            // Needs StoryManager.Instance set by its Awake; the count advances before subscribers
            // run, so they see the new CurrentStoryPoint.
            StoryManager.Instance.NextStoryPoint();
            OnStoryPointLeft?.Invoke(interactor);
        }

        protected virtual void Reached(StoryPointInteractor interactor)
        {
            OnStoryPointReached?.Invoke(interactor);
        }
    }
}
