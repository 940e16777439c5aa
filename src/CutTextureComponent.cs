/*
 * Slices a texture into a grid of h rows by w columns of sprites and places one image object per
 * cell under a target Image, so the pieces rebuild the picture. It can then shift rows or columns
 * to show a cut. CutTextture must run first, because the cut methods walk objList, and its objects
 * are reused on later calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CutTextureComponent : MonoBehaviour
{
    public static CutTextureComponent Instan;

    // 将图片纹理平均分为 w*h 块小的纹理 分别用Sprite包装
    // 根据切分块数创建对应个数的Image 分别用Sprite生成就行组合在一起 

    private Texture2D MainTexture;                //需要剪切的图集

    private Sprite[,] spriteList = new Sprite[h, w];//存放剪切出来的sprite列队;

    public static int h = 24;//代表横排数切分的行数，
    public static int w = 24;//代表 竖排切分的列数 
    private float Image_w;//单张图片宽度   
    private float Image_h;//单张图片高度 
    private GameObject[,] objList = new GameObject[h, w];  //切图的对象列队
    private Image MainImage;//用于剪切图片的DefaultUI
    public GameObject ImagePrefab;//图片预制体

    private Vector3 pos;//坐标

    private float cutEffec = 0.1f;


    public void Awake()
    {
        Instan = this;
    }

    public void Start()
    {
        ImagePrefab = Resources.Load<GameObject>("UI/Item/Image");
    }

    //开始切图
    // mainimg:用于挂载切块的Image;   maintexture:需要切割的纹理
    public void CutTextture(Image mainimg, Texture2D maintexture)
    {
        try
        {
            MainImage = mainimg;
            MainTexture = maintexture;
            //计算单块的宽高 保留两位小数

            Image_w = Mathf.FloorToInt((MainTexture.width * 1f) / w * 100) / 100f;
            Image_h = Mathf.FloorToInt((MainTexture.height * 1f) / h * 100) / 100f;

            Log.LogErr($"宽度： {Image_w}   高度：{Image_h}");


            //把图集切割成指定分块数;
            for (int i = 0; i < h; i++)//根据纹理大小计算出理论的切分个数;
            {
                // Texture rects start at the lower-left corner, so row 0 is the bottom strip and
                // row indexes grow upward.
                for (int j = 0; j < w; j++)
                {
                    //使用Sprite.Create方法创建小块Sprite
                    spriteList[i, j] = Sprite.Create(MainTexture, new Rect(j * Image_w, i * Image_h, Image_w, Image_h), new Vector2(0.5f, 0.5f));
                }
            }
            for (int i = 0; i < h; i++)//根据纹理大小计算出理论的切分个数;
            {
                for (int j = 0; j < w; j++)
                {
                    var obj = objList[i, j];
                    // Objects from an earlier call are reused, and only empty cells instantiate
                    // the prefab loaded in Start.
                    if (obj == null)
                    { 
                        obj = Instantiate(ImagePrefab);
                    }
                    obj.transform.SetParent(MainImage.transform);
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<RectTransform>().sizeDelta = new Vector2(Image_w, Image_h);//设置自身Image大小
                    obj.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);//设置中心锚点
                    // Centres the grid on the parent. For that 1000-pixel texture, column 0 sits
                    // at 0 - 500 + 20.83 = -479.17.
                    obj.transform.localPosition = new Vector3(j * Image_w - MainTexture.width / 2f + Image_w / 2, i * Image_h - MainTexture.height / 2f + Image_h / 2, 0);
                    obj.GetComponent<Image>().sprite = spriteList[i, j];//设置用于展示Image的图片
                    objList[i, j] = obj;

                }
            }


        }
        catch (Exception ex)
        {
            // Failures are only logged, so the grid may be left partly built.
            Log.LogErr(ex.Message);
        }
    }

    // 横向切割效果
    // cutcount 切割的层数
    public void CutByHorizontal(int cutcount)
    {
        for (int i = 0; i < objList.GetLength(0); i++)
        {
            for (int j = 0; j < objList.GetLength(1); j++)
            {
                // Moves the top cutcount rows up by cutEffec in world space, and each call adds
                // another step. With h = 24 and cutcount = 3, rows 21 to 23 rise.
                if (i >= objList.GetLength(0) - cutcount)
                {
                    pos = objList[i, j].transform.position;
                    pos.y += cutEffec;
                    objList[i, j].transform.position = pos;
                }
            }
        }
    }

    //竖向切割效果
    // cutcount 切割的层数
    public void CutByVertical(int cutcount)
    {
        for (int i = 0; i < objList.GetLength(0); i++)
        {
            for (int j = 0; j < objList.GetLength(1); j++)
            {
                // Moves the leftmost cutcount columns left. A cutcount of 0 moves nothing.
                if (j < cutcount)
                {
                    pos = objList[i, j].transform.position;
                    pos.x -= cutEffec;
                    objList[i, j].transform.position = pos;
                }
            }
        }
    }

}
