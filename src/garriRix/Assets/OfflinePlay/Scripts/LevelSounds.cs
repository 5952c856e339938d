/*
 * Plays named sound effects loaded from Resources under "Sounds/Audios/", and only while the
 * SoundManger audio switch is on. One-shot clips are cached per name and handed to SndMgr. Tagged
 * clips each get a looping AudioSource on a new child GameObject. That object is recorded with its
 * tag so StopTagAudio can destroy it later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSounds : MonoSingleton<LevelSounds> 
{
    /// <summary>
    /// Each entry is a two-element ArrayList: the tag string at index 0 and the child GameObject at
    /// index 1.
    /// </summary>
    ArrayList m_tagAudios = new ArrayList();

    /// <summary>
    /// Clips cached by name on first use; a failed load is cached as null and reused on later
    /// calls.
    /// </summary>
    Dictionary<string, AudioClip> audios = new Dictionary<string, AudioClip>();

    protected override void Initialize()
    {

    }

    public void PlayAudio(string Name)
    {
        if (MonoSingleton<SoundManger>.Instance.getIsAudioOpen())
        {
            if (!audios.ContainsKey(Name))
            {
                AudioClip ac = Resources.Load("Sounds/Audios/" + Name) as AudioClip;
                audios[Name] = ac;
            }
            // A delay of -1 sends the clip to SndMgr's per-frame buffer at volume 0.6.
            Glb<SndMgr>.Inst.playSnd(audios[Name],-1,0.6f);
        }
    }

    public void PlayAudio(string Name, string tag)
    {
        if (MonoSingleton<SoundManger>.Instance.getIsAudioOpen())
        {
            ArrayList temp = new ArrayList();
            // Every call makes a new object, so the same tag can be registered more than once.
            GameObject audio = new GameObject();
            audio.transform.parent = transform;
            AudioClip ac = Resources.Load("Sounds/Audios/" + Name) as AudioClip;
            AudioSource audioSource = audio.AddComponent<AudioSource>();
            audioSource.clip = ac;
            audioSource.loop = true;
            audioSource.Play();
            temp.Add(tag);
            temp.Add(audio);
            m_tagAudios.Add(temp);
        }
     
    }

    public void StopTagAudio(string tag)
    {
        for (int i = 0; i < m_tagAudios.Count; i++)
        {
            // Only the first entry with this tag is destroyed and removed; the break also stops
            // the loop from skipping an index after RemoveAt.
            if (tag == (string)((ArrayList)m_tagAudios[i])[0])
            {
                Destroy((GameObject)((ArrayList)m_tagAudios[i])[1]);
       
                m_tagAudios.RemoveAt(i);
                break;
            }
        }
    }
}
