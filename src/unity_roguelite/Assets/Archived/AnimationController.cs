using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private void Start()
    {
        var myAnimationComponent = GetComponent<Animation>();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
