/*
 * Yap shows one line under the Officer speaker, with no callback.
 */
using UnityEngine;

public class Yapper : MonoBehaviour
{
    public Dialogue dialogue;
    
    public void Yap()
    {
        dialogue.StartDialogue(new[]{"Demon Bubblz… No way…"}, "Officer");
    }
}
