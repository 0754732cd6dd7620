/*
 * Overrides both hooks only to call the base, so it behaves exactly like StoryPoint.
 */
using UnityEngine;

namespace TelviLin
{
    public class StoryPointChild : StoryPoint
    {
        protected override void Left(StoryPointInteractor interactor)
        {
            base.Left(interactor);
        }
        protected override void Reached(StoryPointInteractor interactor)
        {
            base.Reached(interactor);
        }
    }
}
