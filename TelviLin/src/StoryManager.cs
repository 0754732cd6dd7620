/*
 * Counts progress through a set of story points. Each NextStoryPoint call advances an index, and
 * once the index reaches the number of points the story ends. Awake registers the static Instance
 * that StoryPoint uses, and fills the point list from the scene when none are assigned.
 */
using UnityEngine;

namespace TelviLin
{
    public class StoryManager : MonoBehaviour
    {
        public static StoryManager Instance { get; private set; }      

        [Tooltip("If empty the script will look for storypoints")][SerializeField] private StoryPoint[] _storypoints;

        private int _currentStoryPoint;
        public int CurrentStoryPoint { get { return _currentStoryPoint; } }

        void Awake()
        {
            if(Instance != null && Instance != this)
            {
                Destroy(this);
            }
            else
            {
                Instance = this;
            }
            Initialize();
        }

        private void Initialize()
        {
            if (_storypoints.Length == 0)
            {
                _storypoints = FindObjectsByType<StoryPoint>(FindObjectsSortMode.None);
            }
        }

        public void NextStoryPoint()
        {
            _currentStoryPoint++;
            // With three points, the third call makes the index 3, which ends the story.
            if (_currentStoryPoint >= _storypoints.Length)
            {
                EndStory();
            }
        }

        private void EndStory()
        {
            Debug.Log("The story has ended");
        }
    }
}
