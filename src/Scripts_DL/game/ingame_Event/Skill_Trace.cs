using UnityEngine;

public class Skill_Trace : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TraceInit()
    {
        Singleton<SkillController>.GetInstance().setIsBlockTrace(true);
    }

    public void TraceEnd()
    {
        Singleton<SkillController>.GetInstance().setIsBlockTrace(false);
    }
}
