using UnityEngine;

/// <summary>
/// Looks up the object named Voulpy on Awake; the scene must contain it or Find returns null.
/// </summary>
public class ShowShapeScript : MonoBehaviour
{
    private Transform voulpy;

    private void Awake()
    {
        voulpy = GameObject.Find("Voulpy").transform;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void LateUpdate()
    {
    }

    private void FixedUpdate()
    {
    }
}
