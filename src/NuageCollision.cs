/*
 * Hides this object's sprite while it overlaps a trigger tagged HitBoxNuages and shows it again on
 * exit, so it vanishes under clouds.
 */
using UnityEngine;

public class NuageCollision : MonoBehaviour
{
    [SerializeField] private GameObject _nuage;
    private SpriteRenderer _spriteRenderer;
    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("HitBoxNuages"))
        {
            Debug.Log("Le joueur est dans le nuage");
            // Each exit shows the sprite again, so leaving one of two overlapping cloud hitboxes
            // makes it visible even though it is still inside the other.
            _spriteRenderer.enabled = false;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("HitBoxNuages"))
        {
            Debug.Log("Le joueur n'est pas dans le nuage");
            _spriteRenderer.enabled = true;
        }
    }
}
