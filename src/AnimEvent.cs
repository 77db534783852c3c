using UnityEngine;

/// <summary>
/// Sits on a model beside its Animator. The clips' animation events raise these flags; the Enemy
/// and Player state machines read them and reset them to false.
/// </summary>
public class AnimEvent : MonoBehaviour
{
    public bool isAttack;
    public bool isFinish;
    public bool isThrow;
}
