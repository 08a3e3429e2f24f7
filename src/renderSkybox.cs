/*
 * On Start, renders the attached camera into a cubemap with size pixels per face and writes each
 * face to a PNG named after prefixName. All faces pass through one reused RGB24 texture, so alpha
 * is dropped.
 */
using System.IO;
using UnityEngine;

public class renderSkybox : MonoBehaviour {

    public string prefixName = "skybox";
    /// <summary>
    /// Left empty, so file names resolve against the process working directory.
    /// </summary>
    private string path = string.Empty;
    public int size = 4096;

	// Use this for initialization
	void Start () {
        
        saveCubemap();
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void saveCubemap() {

        Cubemap cubemap = new Cubemap(size,TextureFormat.ARGB32,false);

        GetComponent<Camera>().RenderToCubemap(cubemap);

        Texture2D quad = new Texture2D(cubemap.width,cubemap.height,TextureFormat.RGB24, false);

        Color[] front = cubemap.GetPixels(CubemapFace.PositiveZ);
        // Reversing the whole pixel array flips both rows and columns, turning the face 180
        // degrees.
        System.Array.Reverse(front, 0, front.Length);
        quad.SetPixels(front);
        File.WriteAllBytes(path + prefixName + "_front.png", quad.EncodeToPNG());

        Color[] back = cubemap.GetPixels(CubemapFace.NegativeZ);
        System.Array.Reverse(back, 0, back.Length);
        quad.SetPixels(back);
        File.WriteAllBytes(path + prefixName + "_back.png", quad.EncodeToPNG());

        Color[] right = cubemap.GetPixels(CubemapFace.PositiveX);
        System.Array.Reverse(right, 0, right.Length);
        quad.SetPixels(right);
        File.WriteAllBytes(path + prefixName + "_right.png", quad.EncodeToPNG());

        Color[] left = cubemap.GetPixels(CubemapFace.NegativeX);
        System.Array.Reverse(left, 0, left.Length);
        quad.SetPixels(left);
        File.WriteAllBytes(path + prefixName + "_left.png", quad.EncodeToPNG());

        // PositiveY is written as _down and NegativeY as _up.
        Color[] down = cubemap.GetPixels(CubemapFace.PositiveY);
        System.Array.Reverse(down, 0, down.Length);
        quad.SetPixels(down);
        File.WriteAllBytes(path + prefixName + "_down.png", quad.EncodeToPNG());

        Color[] up = cubemap.GetPixels(CubemapFace.NegativeY);
        System.Array.Reverse(up, 0, up.Length);
        quad.SetPixels(up);
        File.WriteAllBytes(path + prefixName + "_up.png", quad.EncodeToPNG());
   }
}
