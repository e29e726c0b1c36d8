/*
 * On Start, posts date to a server endpoint and parses the JSON reply. When the status is
 * "success", total is set to the payload count, and each entry is counted into deleted or
 * undeleted. The coroutine yields one frame per entry, so the counters rise over several frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TestData1 : MonoBehaviour
{
    public string date;
    public int deleted;
    public int undeleted;
    public int total;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(this.DownloadJsonDataFromServer());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator DownloadJsonDataFromServer()
    {
        WWWForm form = new WWWForm();
        form.AddField("last_updated_date", this.date);
        WWW request = new WWW("http://www.cards-server.example/developer/get.php", form);
        yield return request;
        // A null or empty error counts as success. Any other error skips parsing and goes straight
        // to disposing the request.
        if (request.error == null || request.error.Equals(string.Empty))
        {
            RootObject resonse = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(request.text);
            if (resonse.status.Equals("success"))
            {
                JsonDataConvertor convertor = new JsonDataConvertor();
                this.total = resonse.payload.Count;
                for (int i = 0; i < resonse.payload.Count; i++)
                {
                    Payload playerPayload = resonse.payload[i];
                    // is_deleted is compared as the string "true". Any other value counts as
                    // undeleted.
                    if (playerPayload.is_deleted.Equals("true"))
                    {
                        this.deleted++;
                    }
                    else
                    {
                        this.undeleted++;
                    }
                    yield return 0;

                }
                Debug.LogError("s");

                yield return 0;

            }
        }
        request.Dispose();
    }
}
