// Stand-in for Orbcreation SimpleLOD's LODSwitcher: there is one level of detail.
using UnityEngine;

public class LODSwitcher : MonoBehaviour
{
    public int GetLODLevel() { return 0; }
}
