using UnityEngine;

// Точка, куда игрок появляется при загрузке сцены (например, лагерь из шахты)
public class SpawnPoint : MonoBehaviour
{
}
