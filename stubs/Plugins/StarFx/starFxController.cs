// Stand-in for the star effect controller of the end screen: keeps the number of stars to show.
using UnityEngine;

public class starFxController : MonoBehaviour
{
    public int ea;
}
