using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's commands, one a line: seed N, wait S, tap [X], click NAME [N], back, touch TAG,
/// show. A '#' starts a comment.
/// </summary>
public static class Commands
{
    public static void Run(string line, TextWriter output)
    {
        int comment = line.IndexOf('#');
        string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "seed":
                UnityEngine.Random.InitState(int.Parse(words[1]));
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Input.Tap(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : Screen.width / 2f);
                break;
            case "click":
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1, output);
                break;
            case "back":
                Input.PressBack();
                break;
            case "touch":
                Touch(words[1], output);
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Presses the n-th active, interactable button of that name as a finger does: pointer down,
    /// pointer up, then onClick.
    /// </summary>
    static void Click(string name, int n, TextWriter output)
    {
        Button button = Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable && b.name == name).Skip(n - 1).FirstOrDefault();
        if (button == null)
        {
            output.WriteLine("no button " + name);
            return;
        }
        PointerEventData pointer = new PointerEventData();
        foreach (IPointerDownHandler handler in button.gameObject.GetComponentsInChildren<IPointerDownHandler>().Where(h => ((Component)h).gameObject == button.gameObject))
        {
            handler.OnPointerDown(pointer);
        }
        foreach (IPointerUpHandler handler in button.gameObject.GetComponentsInChildren<IPointerUpHandler>().Where(h => ((Component)h).gameObject == button.gameObject))
        {
            handler.OnPointerUp(pointer);
        }
        button.onClick.Invoke();
    }

    /// <summary>
    /// The physics report of the ball meeting the nearest active collider tagged tag.
    /// </summary>
    static void Touch(string tag, TextWriter output)
    {
        Player ball = GameManager.instant == null ? null : GameManager.instant.player;
        if (ball == null || !ball.gameObject.activeInHierarchy)
        {
            output.WriteLine("no ball");
            return;
        }
        Collider2D collider = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.CompareTag(tag))
            .OrderBy(c => (c.transform.position - ball.transform.position).magnitude).FirstOrDefault();
        if (collider == null)
        {
            output.WriteLine("nothing tagged " + tag);
            return;
        }
        if (collider.isTrigger)
        {
            ball.SendMessage("OnTriggerEnter2D", collider);
        }
        else
        {
            ContactPoint2D contact = new ContactPoint2D { point = ball.transform.position };
            ball.SendMessage("OnCollisionEnter2D", new Collision2D { collider = collider, contacts = new[] { contact } });
        }
    }

    /// <summary>
    /// The screen as text: the scene, the open popups, every active Text and Button, and every
    /// visible SpriteRenderer in the camera's view, by its sprite's name.
    /// </summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine("scene: " + SceneManager.instant.currentScene);
        output.WriteLine("popups:" + string.Concat(PopupManager.instance.popupList.Select(p => " " + p)));
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
        {
            output.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (Button button in Object.FindObjectsOfType<Button>().Where(b => b.enabled))
        {
            output.WriteLine("button " + button.name);
        }
        Camera camera = Camera.main;
        Vector3 low = camera.ScreenToWorldPoint(new Vector3(0, 0));
        Vector3 high = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled && s.color.a > 0f))
        {
            Vector3 p = sprite.transform.position;
            if (p.x >= low.x && p.x <= high.x && p.y >= low.y && p.y <= high.y)
            {
                string name = sprite.sprite != null ? sprite.sprite.name : sprite.name;
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1:0.0} {2:0.0}", name, p.x, p.y));
            }
        }
    }
}
