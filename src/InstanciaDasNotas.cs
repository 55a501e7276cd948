/*
 * Spawns copies of MinhaInstancia at this object's position, starting after DelayDeInicio seconds
 * and then at random intervals between TempoA and TempoB; the first spawn waits for the TempoFinal
 * set in the inspector.
 */
using UnityEngine;

public class InstanciaDasNotas : MonoBehaviour
{

    public float TempoA, TempoB, TempoFinal, TempoContagem, DelayDeInicio, InicioEm;

    public GameObject MinhaInstancia;

    public bool Comecou, DropInsta;

    // Update is called once per frame
    void Update()
    {
        InicioEm += Time.deltaTime;
        if(InicioEm > DelayDeInicio)
        {
            Comecou = true;
        }
        if(Comecou == true)
        {
            TempoContagem += Time.deltaTime;
            if(TempoContagem > TempoFinal)
            {
                TempoContagem = 0;
                TempoFinal = Random.Range(TempoA, TempoB);
                Instantiate(MinhaInstancia, this.transform.position, Quaternion.identity);
            }
        }
    }
}
