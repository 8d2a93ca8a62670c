using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] private float _speedEnemy = 1;
    // Liste des points de destination possibles pour les ennemis 
    public Transform[] waypoints;
    // Point d'arrivée de l'enemy 
    private Transform target;
    private int destPoint = 0;

    private void Start()
    {
        // Needs at least one waypoint; an empty array throws here.
        target = waypoints[0];
    }

    void Update()
    {
        // On the target the direction is zero, and normalizing zero gives zero, so no movement.
        Vector3 moveDirection = target.position - transform.position;

        transform.Translate(moveDirection.normalized * _speedEnemy * Time.deltaTime, Space.World);

        // Choix du point de destination dans le tableau des points possible
        if (Vector3.Distance(transform.position, target.position) < 0.01f)
        {
            // J'ajoute 1 au destpoint (0, 1, 2) puis l'opérateur modulo garantit que destpoint reste à l'intérieur de la taille de mon tableau 
            destPoint = (destPoint + 1) % waypoints.Length;
            // The modulo wraps the index, so with one waypoint it stays at 0.
            target = waypoints[destPoint];
        }
    }
}
