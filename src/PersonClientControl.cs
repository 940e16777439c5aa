/*
 * Spawns customers one at a time into three seats used in turn and passes pause and resume on to
 * every customer on screen. Each spawn sets pause. OnPersonStarWaitComplete clears it when a
 * customer is seated, as does OnContiniu when nobody is on screen. Update then counts 7 s of
 * unpaused time before the next spawn. Customers who walk out are removed from the list and
 * returned to PersonPool, and Init links the main view whose InShow state gates spawning.
 */
using System.Collections.Generic;
using UnityEngine;
public class PersonClientControl : MonoBehaviour
{
    /// <summary>
    /// Starts equal to delay, so the first unpaused Update spawns at once.
    /// </summary>
    private float timer = 7;
    private const float delay = 7f;
    private int index;
    private int currentIndex;
    private int personNeedFoodId;
    private int createPersonIndex;
    private Transform[] personCreateParents = new Transform[3];
    private Transform[] endPoTransfroms = new Transform[3];

    private Vector3 pos_Start;
    private Vector3 pos_Mid;
    private Vector3 pos_End;


    /// <summary>
    /// Starts true, so nothing spawns until a seated customer or OnContiniu clears it.
    /// </summary>
    private bool pause = true;

    private PersonClient personClient;
    private List<PersonClient> currentShowPersonlist = new List<PersonClient>();
    private MainViewComponnent mainViewComponnent;

    private PersonClient currentPerson;

    void Awake()
    {
        for (int i = 0; i < personCreateParents.Length; i++)
        {
            personCreateParents[i] = transform.Find(string.Format("ClientPos{0}", i + 1));
        }

        for (int i = 0; i < endPoTransfroms.Length; i++)
        {
            endPoTransfroms[i] = transform.parent.Find("Bg_Checkstand").Find(string.Format("Pos_End{0}", i + 1));
        }
    }



    public void Init()
    {
        if (mainViewComponnent == null)
        {
            mainViewComponnent = Game.Scene.GetComponent<UIComponent>().Get("View&UIMain_Panel&Mediu").GetComponent<MainViewComponnent>();
        }
    }

    /// <summary>
    /// 创建人物
    /// </summary>
    public void OnCreatePersonClient()
    {
        currentPerson = PersonPool.CreatePerson();
        pause = true;
        if (currentPerson != null)
        {
            currentPerson.transform.SetParent(RandomLocalPosTrans());
            currentPerson.transform.position = pos_Start;

            // During the early guide steps, the first two customers of this controller ask for
            // dishes 1 and 2, and later ones get random dishes.
            if(GameConst.CurrentGuideStepId <= 3)
            {
                if(createPersonIndex == 0)
                {
                    personNeedFoodId = 1;
                }
                else if(createPersonIndex == 1)
                {
                    personNeedFoodId = 2;
                }
                else
                {
                    personNeedFoodId = RandomHelper.RandomPersonNeedFoodId();
                }
            }
            else
            {
                personNeedFoodId = RandomHelper.RandomPersonNeedFoodId();
            }
            createPersonIndex++;
            // currentIndex, just set by RandomLocalPosTrans, is the seat index the customer passes
            // on when it pays.
            currentPerson.SetData(personNeedFoodId, currentIndex, pos_Mid, pos_End, OnPersonStarWaitComplete, OnPersonLevel);
            currentShowPersonlist.Add(currentPerson);
        }
        else
        {
            Log.LogErr("角色为空...");
        }
    }

    /// <summary>
    /// 随机一个显示位置
    /// </summary>
    private Transform RandomLocalPosTrans()
    {
        // Despite the name, slots are used in turn: index 4 gives slot 1, using ClientPos2 and
        // Pos_End2.
        currentIndex = index % personCreateParents.Length;
        Transform tran = personCreateParents[currentIndex];
        pos_Start = tran.Find("Star").position;
        pos_Mid = tran.Find("Mid").position;
        pos_End = endPoTransfroms[currentIndex].position;
        index++;
        return tran;
    }


    private new void Update()
    {
        // If Init has not been called, the view is null and this check is skipped.
        if (mainViewComponnent != null && !mainViewComponnent.InShow)
        {
            return;
        }

        if (pause)
        {
            return;
        }

        timer += Time.deltaTime;
        if (timer >= delay)
        {
            // The timer resets at each spawn but advances only while unpaused, so the gap counts
            // from when the previous customer sat down.
            timer = 0;
            OnCreatePersonClient();
        }
    }


    private void OnPersonLevel(PersonClient personClient)
    {
        // Called by the customer after its walk out, just before it deactivates itself.
        currentShowPersonlist.Remove(personClient);
        PersonPool.ReturnPool(personClient);
    }

    private void OnPersonStarWaitComplete()
    {
        pause = false;
    }

    public void OnPause(bool isPauseAnimation = true)
    {
        for (int i = 0; i < currentShowPersonlist.Count; i++)
        {
            currentShowPersonlist[i].OnPause(isPauseAnimation);
        }
    }

    public void OnContiniu()
    {
        // With nobody on screen, no sit-down will clear pause, so spawning restarts here.
        if (currentShowPersonlist.Count == 0)
        {
            pause = false;
        }

        for (int i = 0; i < currentShowPersonlist.Count; i++)
        {
            currentShowPersonlist[i].OnContiniu();
        }
    }
}
