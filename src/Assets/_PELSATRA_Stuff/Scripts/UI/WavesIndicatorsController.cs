using System.Collections.Generic;
using Paths;
using StageInfos;
using UnityEngine;

public class WavesIndicatorsController : MonoBehaviour
{
    public GameController gameController;

    public Canvas canvas;

    List<GameObject> indicators;
    List<List<GameObject>> perWavesIndicators;
      

    public void OnEnable()
    {
        gameController.onInitializationFinish += CreateIndicators;
        gameController.onNewWave += OnNewWave;

    }

    public void OnDisable()
    {
        gameController.onInitializationFinish -= CreateIndicators;
        gameController.onNewWave -= OnNewWave;

    }

    /// <summary>
    /// Places one indicator per path at its first sampled point inside the canvas with a 300-unit
    /// margin. Indicators within 3 units are merged, then each wave is mapped to the indicators of
    /// its enemies' paths.
    /// </summary>
    public void CreateIndicators(StageInfo stageInfo)
    {
        indicators = new List<GameObject>();

        //Calcula a resolução da screen space canvas
        Rect rect = canvas.GetComponent<RectTransform>().rect;
        float width  =  rect.width;
        float height = rect.height;

        //Para cada path, percorre o path escolhido para ver quando 
        //ele cai na tela do player e add um indicator lá
        for (int pathNum = 0; pathNum < stageInfo.pathsList.Count; pathNum++)
        {
            //Cria o indicator
            GameObject indicator = Instantiate(Resources.Load("Prefabs/UI/Wave Indicator"), Vector2.zero, Quaternion.identity) as GameObject;
            indicators.Add(indicator);
            indicator.transform.SetParent(gameObject.transform);

            //Pega o rect dele para modificar pra ele ficar em cima da tela e na escala certa
            RectTransform indiTransform = indicator.GetComponent<RectTransform>();
            // Anchored top-left, so anchoredPosition.x grows rightwards and y is negative
            // downwards. This is why the y tests below use -300 and -height + 300.
            indiTransform.anchorMin = new Vector2(0, 1);
            indiTransform.anchorMax = new Vector2(0, 1);
            indiTransform.localScale = new Vector3(0.5f, 0.5f, 1f);

            //Inicia a pos a partir do inicio
            Vector3 startPos = stageInfo.pathsList[pathNum].initialPosition;

            //Configura os pontos
            Vector3[] path = new Vector3[stageInfo.pathsList[pathNum].nodePositions.Count + 1];
            // The curve points are the start position followed by every node, so the array holds
            // node count + 1 points.
            path[0] = startPos;
            for (int currPos = 1; currPos < path.Length; currPos++)
            {
                //O z não importa pois o path é em 2D
                Vector3 nodePosition = stageInfo.pathsList[pathNum].nodePositions[currPos - 1];
                path[currPos] = new Vector3(nodePosition.x, nodePosition.y, 0f);
            };

            float amount = 0;
            // Samples the curve in 0.01 steps across the whole path, about 101 samples. If no
            // sample lands inside the margin box, the indicator stays at the last sample.
            do
            {
                // Setting the world position updates the anchoredPosition read just below.
                indicator.transform.position = CatmullRom.Calculate(amount, path, true);

                amount += 0.01f;


                //Verifica se a posição passa onde moras 300 por modo adivinhação mesmo
                if (indiTransform.anchoredPosition.x >= 300 &&
                    indiTransform.anchoredPosition.x <= width - 300 &&
                    indiTransform.anchoredPosition.y <= -300 &&
                    indiTransform.anchoredPosition.y >= -height + 300)
                    break;
            } while (amount <= 1f);

            //Verifica se não tem nenhum a menos de 3 unidades dele
            for (int i = 0; i < indicators.Count - 1; i++)
            {
                //Se estiver, manda pro final da lista pra ele ficar por cima e desativa o repetido
                if (Vector3.Distance(indicator.transform.position, indicators[i].transform.position) < 3f)
                {
                    // On a match, the new indicator is dropped and the earlier one is appended in
                    // its place. This keeps exactly one entry per path, so indicators[pathIndex]
                    // stays valid.
                    GameObject auxIndicator = indicators[i];

                    indicators.Remove(indicator);
                    Destroy(indicator);

                    indicators.Add(auxIndicator);

                    // Ends the scan after the first merge.
                    i = indicators.Count;
                }
            }

        }


        //Ok, agora a segunda parte: Pra cada onda
        perWavesIndicators = new List<List<GameObject>>();

        // Builds one list per wave, and the same indicator can appear several times in it.
        List<WaveInfo> waves = stageInfo.wavesList;
        WaveInfo currentWave = null;
        //Pra cada onda
        for (int waveIndex = 0, waveCount = waves.Count; waveIndex < waveCount; waveIndex++)
        {
            currentWave = waves[waveIndex];

            //Adiciona uma lista pra cada onda
            perWavesIndicators.Add(new List<GameObject>());


            //Dps pra cada inimigo, pega o path que ele usa
            for (int i = 0; i < currentWave.enemiesList.Count; i++)
            {
                //Pega o indicator daquele path e add nos indicators da onda
                perWavesIndicators[waveIndex].Add(indicators[currentWave.enemiesList[i].pathIndex]);
            }


        }
    }

    public void OnNewWave(int waveIndex)
    {
        // Ignores wave indexes with no indicator list.
        if (waveIndex >= perWavesIndicators.Count) //A penultima vai iniciar a ultima, por isso
        {
            return;
        }

        for (int indicatorIndex = 0; indicatorIndex < perWavesIndicators[waveIndex].Count; indicatorIndex++)
        {
            perWavesIndicators[waveIndex][indicatorIndex].SetActive(true);
            perWavesIndicators[waveIndex][indicatorIndex].GetComponent<WaveIndicator>().GoIntro();
        }
    }

}
