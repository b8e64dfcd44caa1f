/* Stand-in for the game player mobiplayer.exe (the Android player the launcher drives over
 * TCP 127.0.0.1:45000). This native program is what the launcher starts and what
 * Process.GetProcessesByName("mobiplayer") finds; it runs mobiplayer.py (next to it) as its
 * child for the protocol, forwards TERM/INT to it, exits with its status, and takes the child
 * down with it when killed. */
#include <signal.h>
#include <stdio.h>
#include <string.h>
#include <sys/prctl.h>
#include <sys/wait.h>
#include <unistd.h>

static pid_t child;

static void forward(int sig) { if (child > 0) kill(child, sig); }

int main(int argc, char **argv)
{
    char dir[4096], script[4200];
    ssize_t n = readlink("/proc/self/exe", dir, sizeof dir - 1);
    if (n <= 0) { perror("readlink"); return 127; }
    dir[n] = 0;
    *strrchr(dir, '/') = 0;
    snprintf(script, sizeof script, "%s/mobiplayer.py", dir);

    pid_t parent = getpid();
    child = fork();
    if (child < 0) { perror("fork"); return 127; }
    if (child == 0) {
        char *args[argc + 3];
        prctl(PR_SET_PDEATHSIG, SIGKILL);
        if (getppid() != parent) _exit(1);
        args[0] = "python3";
        args[1] = script;
        for (int i = 1; i < argc; i++) args[i + 1] = argv[i];
        args[argc + 1] = NULL;
        execvp("python3", args);
        perror("python3");
        _exit(127);
    }
    signal(SIGTERM, forward);
    signal(SIGINT, forward);
    int status;
    while (waitpid(child, &status, 0) < 0) {}
    return WIFEXITED(status) ? WEXITSTATUS(status) : 128 + WTERMSIG(status);
}
