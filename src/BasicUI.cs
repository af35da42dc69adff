using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Generic handlers meant to be wired to UI button events by scene name or object.
/// </summary>
public class BasicUI : MonoBehaviour
{
    //Script pra UIs basicas de qualquer scene que seja so um botão switchando painel e carregando cena

    //Load Cena simples 
    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    //Ligar objeto
    public void TurnOnGO(GameObject go)
    {
        go.SetActive(true);
    }

    //Desligar Objeto
    public void TurnOffGO(GameObject go)
    {
        go.SetActive(false);
    }
}
