/*
 * Activates a sequence of cars one at a time. Each entry's car is turned on and its objective
 * count is copied into GameManager.CarObjectives. When Update sees that count at zero, it shows an
 * instruction, hides the previous car after 5 seconds and activates the next car. After the last
 * car it reports the win to LevelManager once. On bus levels, the bus is frozen at start and
 * released 0.5 seconds after the game starts.
 */
using UnityEngine;
using System.Collections;

public class LevelsScript : MonoBehaviour
{
    /// <summary>
    /// Index of the next car to activate. After init it is 1, and the car in play is always carno -
    /// 1.
    /// </summary>
    private int carno;
    public bool isBusLevel;
    public carsset[] cars;
    public GameObject CarLevelInstruction;
    public GameObject BusLevelInstruction;
    public GameObject Bus;
    private bool istart;
    private bool iswin;
    // Use this for initialization
    void Start()
    {
        init();
    }

    private void init()
    {
        Debug.Log("Car active.");
        cars[carno].car.SetActive(true);
        GameManager.Instance.CarObjectives = cars[carno].carobjectives;
        carno++;
        if (isBusLevel)
        {
            Bus.SetActive(true);
            // A kinematic body with disabled controllers keeps the bus still until wait releases
            // it.
            Bus.GetComponent<Rigidbody>().isKinematic = true;
            Bus.GetComponent<RCC_CarControllerV3>().enabled = false;
            Bus.GetComponent<RCC_AICarController>().enabled = false;
        }
    }
    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        Bus.GetComponent<Rigidbody>().isKinematic = false;
        Bus.GetComponent<RCC_CarControllerV3>().enabled = true;
        Bus.GetComponent<RCC_AICarController>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // istart makes the bus release run only once per level.
        if (!istart && GameManager.Instance.isgamestart && isBusLevel)
        {
            istart = true;
            StartCoroutine(wait());
        }
        // iswin stops the win report from repeating on later frames.
        if (GameManager.Instance.CarObjectives <= 0 && !iswin)
        {
            if (carno < cars.Length)
            {
                if (isBusLevel)
                {
                    BusLevelInstruction.SetActive(true);
                    Bus.GetComponent<Rigidbody>().isKinematic = false;
                    Bus.GetComponent<RCC_CarControllerV3>().enabled = true;
                    Bus.GetComponent<RCC_AICarController>().enabled = true;
                }
                else
                {
                    // Wraps the shared instruction counter. Example: with 3 instructions and a
                    // count of 3, it resets to 0, instruction 0 is shown, and the count becomes 1.
                    if (GameManager.Instance.InstructionCount > LevelManager.Instance.Instruction.Length - 1)
                    {
                        GameManager.Instance.InstructionCount = 0;
                    }
                    CarLevelInstruction.GetComponentInChildren<UnityEngine.UI.Text>().text = LevelManager.Instance.Instruction[GameManager.Instance.InstructionCount++];
                    CarLevelInstruction.SetActive(true);
                }
                // The finished car stays visible for 5 seconds before being hidden.
                StartCoroutine(deactivateCar(carno-1));
                cars[carno].car.SetActive(true);
                GameManager.Instance.CarObjectives = cars[carno].carobjectives;
                carno++;
            }
            else
            {
                iswin = true;
                // Objectives is set to zero before OnLevelCheck so the check sees the level as
                // done.
                LevelManager.Instance.Objectives = 0;
                LevelManager.Instance.OnLevelCheck();
            }
            
        }
    }
    IEnumerator deactivateCar(int num)
    {
        yield return new WaitForSeconds(5f);
        cars[num].car.SetActive(false);
    }
}
