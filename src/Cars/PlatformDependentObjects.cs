/*
 * Shows only the objects meant for the running platform. On Awake every listed object is
 * deactivated. Then the entry whose buildPlatform matches the current platform has its objects
 * activated. iPhone and macOS players count as Ios, and Android and every other platform fall back
 * to Android.
 */
using System.Linq;
using UnityEngine;

namespace Cars
{
    public class PlatformDependentObjects : MonoBehaviour
    {
        public TargetPlatform[] targetPlatforms;

        private void Awake()
        {
            InitObjects();
        }

        private void InitObjects()
        {
            DisableAll();
            BuildPlatform buildPlatform = BuildPlatform.Android;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.OSXPlayer:
                    {
                        buildPlatform = BuildPlatform.Ios;
                        break;
                    }
                case RuntimePlatform.Android:
                    {
                        buildPlatform = BuildPlatform.Android;
                        break;
                    }
            }

            InitializePlatformObjects(buildPlatform);
        }

        private void InitializePlatformObjects(BuildPlatform buildPlatform)
        {
            // First throws if no entry matches, so targetPlatforms needs an entry for every
            // platform this code can resolve to. If several entries match, only the first one is
            // used.
            var target = targetPlatforms.First(x => x.buildPlatform == buildPlatform);
            var objects = target.dependentObjects;
            foreach (GameObject targetObj in objects)
            {
                targetObj.SetActive(true);
            }
        }

        private void DisableAll()
        {
            for (int i = 0, count = targetPlatforms.Length; i < count; i++)
            {
                var objects = targetPlatforms[i].dependentObjects;
                foreach (GameObject targetObj in objects)
                {
                    targetObj.SetActive(false);
                }
            }
        }
    }
}
