/*
 * Game screens that FadeTo and FadeScreen switch between, plus loading and splash.
 */
namespace Head_Shot_Z
{
    enum state
    {
        Load,
        Intro,
        Title,
        Play,
        Sdg,
        Splash,
        Highscores
    }
}
