using UnityEngine;

public class ActionPointer : MonoBehaviour
{
    private void Awake()
    {
        GetComponentInChildren<ParticleSystem>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
