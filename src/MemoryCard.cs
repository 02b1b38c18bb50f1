using UnityEngine;

public class MemoryCard : MonoBehaviour
{
    public string symbol = "none";

    // Start is called before the first frame update
    void Start()
    {
        // The symbol is the texture name, so two cards match when their textures share a name.
        // Start runs after ClickCard has assigned the texture at instantiation.
        symbol = this.gameObject.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture.name;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public string Symbol
    {
        get
        {
            return symbol;
        }
        set
        {
            symbol = value;
        }
    }

}
