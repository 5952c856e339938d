/*
 * Asset data for one chapter: its name, index, section names, letter count and collection image.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chapter : ScriptableObject
{
    public string ChapterName;
    public int ChapterIndex;
    public List<string> Sections;
    public int letterCount;
    public Sprite collectionImage;
    public string CollectionImageName;
}
