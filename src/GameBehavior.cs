using UnityEngine;
using UnityEngine.SceneManagement;

public class GameBehavior : MonoBehaviour
{
    [SerializeField] private GameObject playerPrefab; 
    private GameObject player;
    [SerializeField] private Transform spawnPosition;
  
    void Start()
    {
        StartLevel();
    }

    private void StartLevel()
    {
        SpawnPlayer();
    }

    private void SpawnPlayer()
    {
        // With a parent, the player is created as a child of spawnPosition, at its position.
        player = Instantiate(playerPrefab, spawnPosition);
    }

    public void GameOver()
    {
        Destroy(player);
        // Reloading the active scene by build index restarts the level from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void FinishLevel() // Mettre en cas de victoire du joueur
    {
        Debug.Log("Level Completed!");
        // Passer au niveau suivant

        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex; // On capture / récupère l'index du niveau actif 
        // With 4 scenes in build settings, index 3 is last: 3 + 1 = 4 is not below 4, so play
        // returns to scene 0.
        if (currentSceneIndex + 1 < SceneManager.sceneCountInBuildSettings) // Pour savoir si l'index du niveau suivant est valide si il est inférieure au nombre total de niveaux 
        {
            SceneManager.LoadScene(currentSceneIndex + 1);
        }
        else
        {
            // Revenir au niveau 0 pour refaire le jeu si le joueur a terminé tous les niveaux
            SceneManager.LoadScene(0);  
        }
    }
}
