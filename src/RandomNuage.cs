using UnityEngine;

[ExecuteInEditMode]
public class RandomNuage : MonoBehaviour
{
    [SerializeField] private Sprite[] clouds;
    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Also runs in edit mode, so a new random sprite is picked whenever Start runs; clouds
        // must not be empty.
        spriteRenderer.sprite = clouds[UnityEngine.Random.Range(0, clouds.Length)];
    }

}
