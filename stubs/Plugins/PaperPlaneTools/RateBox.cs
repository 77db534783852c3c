// Stand-in for PaperPlaneTools' Rate Box: logs that the rating prompt was shown.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        static RateBox instance;

        public static RateBox Instance { get { return instance ?? (instance = new RateBox()); } }

        public void Show()
        {
            Debug.Log("RateBox: rate prompt shown");
        }
    }
}
