# make test builds the program and the stand-ins in stubs/, then runs the tests.
# make run starts the program in src/bin beside the board stand-in (stubs/board.py).
BIN = src/bin
BOARD = 0x13 0x21
PRELOAD = LD_PRELOAD=$(CURDIR)/stubs/ptyioctl.so

build:
	xbuild /nologo /verbosity:quiet src/SerialCom.csproj
	gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
	gcc -shared -fPIC -o stubs/capture/NuvoISP.dll stubs/capture/NuvoISP.c
	ln -sfn ../../stubs/capture $(BIN)/capture
	ln -sf capture/01.Burn_HW_FW_DESC.bat '$(BIN)/capture\01.Burn_HW_FW_DESC.bat'
	ln -sf 'capture/HW_FW_DESC/reset NUC.bat' '$(BIN)/capture\HW_FW_DESC\reset NUC.bat'

test: build
	$(PRELOAD) dotnet test tests

run: build
	stubs/board.py $(BOARD) & cd $(BIN) && $(PRELOAD) mono SerialCom.exe; kill $$!

.PHONY: build test run
