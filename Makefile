STUBS = stubs/libiphlpapi.so stubs/libkernel32.so stubs/libntdll.so
XBUILD = xbuild /nologo /verbosity:quiet
# Form1 joins paths with backslashes; the stand-ins of stubs/ take the place of the Windows libraries
export MONO_IOMAP = all
export LD_LIBRARY_PATH := $(CURDIR)/stubs:$(LD_LIBRARY_PATH)

all: build

stubs/lib%.so: stubs/%.c
	gcc -shared -fPIC -O2 -Wall -o $@ $<

build: $(STUBS)
	$(XBUILD) src/MyNetworkConnections.csproj

test: $(STUBS)
	$(XBUILD) tests/MyNetworkConnections.Tests.csproj
	xvfb-run -a sh -c "openbox & mono --debug tests/bin/Debug/MyNetworkConnections.Tests.exe"

run: build
	mono src/bin/Debug/MyNetworkConnections.exe

.PHONY: all build test run
