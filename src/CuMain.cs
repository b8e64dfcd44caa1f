// Start of the CU controller: hands over to Module1.WinMain, which runs the Communicator1 form.
static class CuMain {
    [System.STAThread]
    static unsafe int Main() => Module1.WinMain(null, null, null, 0);
}
