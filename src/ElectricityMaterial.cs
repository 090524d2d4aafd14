using UnityEngine;

public class ElectricityMaterial : MonoBehaviour
{

    MeshRenderer mr;
    float y;

    // Use this for initialization
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        y = y + Time.deltaTime * 0.5f;

        mr.sharedMaterial.SetTextureOffset("_DecalTex", new Vector2(0.0f, y));
    }
}
