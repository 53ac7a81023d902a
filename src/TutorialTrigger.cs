using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    private void OnTriggerEnter(Collider other) {
        // Any collider entering turns the trigger red, and nothing here turns it back.
        Material red = Resources.Load("Materials/Red") as Material;
        GetComponent<MeshRenderer>().material = red;
        
    }
}
