# Stand-in for the Python app: prints its arguments, whether UTF-8 mode is on, and the folder it runs in.
import os, sys
print(sys.argv[1:], sys.flags.utf8_mode, os.getcwd())
